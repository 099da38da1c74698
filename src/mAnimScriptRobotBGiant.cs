/*
 * Connects a giant robot's Animator to its movement and attack scripts by handing them delegates
 * that set Animator parameters and query the current clip. Awake adds one callback to the
 * controller's update list. The first time that callback runs, it caches the Animator, wires
 * delegates into the movement object and into attacks of the two recognised pattern types, and
 * subscribes the enable and death hooks. It then switches the callback so later updates only push
 * the stored anim number into the Animator. Animation events call the turn-over and fire methods.
 * At the end of death a stiff is assigned and the Animator controller is cleared, and re-enabling
 * restores both the controller and the hit object's layer.
 */
using UnityEngine;
using static UnionFactorRead;

public class mAnimScriptRobotBGiant : MonoBehaviour
{
	public MonsterController mobController ; 
	public float speedAccelerationForAnim;
	
	[SerializeField] private GameObject muzzleObjForShot;
	[SerializeField] private GameObject muzzleObjForShock;
	[SerializeField] private GameObject nonMainObjectForHit;
	
	private int animNumber;
	private int curIndex;
	private	RuntimeAnimatorController runtimeAnimator;
	
	private	Animator mobAnimator;
	private	MobAttackCollect[] mobAttacks;
	private	MobAllRefObjectsCollect refInforms;
	private	MobMoveCollect mobMove;
	private	UnionDelegateVoid funcFireBullet ;
	
	const string PARAMETER_INTTYPE_01 = "AnimNumber";
	const string PARAMETER_INTTYPE_02 = "AttackNumber";
	
	const string PARAMETER_BOOLTYPE_04 = "readyForAtck";
	const string PARAMETER_BOOLTYPE_07 = "ReadyForTurn";
	const string PARAMETER_BOOLTYPE_08 = "readyForDeath";
	
	public const string Clip_Turn = "ClipBGiantRobotTurn";
	public const string Clip_Idle = "ClipBGiantRobotIdle";
	public const string Clip_Death = "ClipBGiantRobotDeath";
	
	public const string Clip_Charge = "ClipBGiantRobotCharge";
	public const string Clip_ChargeEnd = "ClipBGiantRobotChargeEnd";
	public const string Clip_Chop = "ClipBGiantRobotChop";
	public const string Clip_CreateShield = "ClipBGiantRobotCreateShield";

	/// <summary>
	/// Dispatch table indexed by curIndex: slot 0 is one-time setup and slot 1 is per-update work.
	/// </summary>
	UnionDelegateVoid [] funcsTransferToCtrlr = new	UnionDelegateVoid[2] ;


	void Awake()
	{
		funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
		funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
		// mobController must already be set in the inspector, because its refCollector is read
		// here before any setup runs.
		mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
	}

	void TransferFuncsCombined()
	{
		// curIndex starts at 0, so the first call runs setup, and setup raises it to 1; nothing in
		// this class changes it after that.
		funcsTransferToCtrlr[curIndex]();
	}

	void TransferFuncsForInitialzation ()
	{	
		mobAnimator = transform.GetComponent<Animator>();
		refInforms = mobController.refCollector;
		mobMove = refInforms.getMobMove;
		runtimeAnimator = mobAnimator.runtimeAnimatorController;

		// The move object must be a MotionsBurntRobotGiant; otherwise the cast yields null and the
		// following assignments throw.
		MotionsBurntRobotGiant temp = mobMove as MotionsBurntRobotGiant;
		temp.funcGetSpeedFigure = GetSpeedFigureForAnim ;		
		temp.funcIsLoopOverTurn= IsLoopOverClip;
		temp.funcIsLoopingIdle = IsLoopingClip;
		temp.funcPlayTurnAnim = PlayLoopTurnAnim;
		temp.funcStopTurnAnim = StopLoopTurnAnim;
		temp.funcSetAnimNumber = SetAnimNumber;
		
		mobAttacks = mobController.mobActions;

		// Tp1 attacks get the shot animation and shot muzzle, and Tp2 attacks get the shock
		// animation and shock muzzle. With several Tp1 entries, funcFireBullet ends up pointing at
		// the last one.
		for(int i = 0 ; i < mobAttacks.Length; i ++)
		{
			if(  mobAttacks[i] is HitPatternRobotBGiantTp1 )
			{
			HitPatternRobotBGiantTp1	temp01 = mobAttacks[i] as HitPatternRobotBGiantTp1;
			temp01.funcPlayAtckAnim =  PlayShotAnim;
			temp01.funcStopAtckAnim = StopAttackAnim;
			temp01.funcIsLoopOverAtckAnim = IsLoopOverClip;
			temp01.funcIsLoopingIdleAnim =  IsLoopingClip;
			temp01.funcGetMuzzlePoint = GetMuzzlePointForShot;
			funcFireBullet = temp01.FireBullet;
			}
			else if(  mobAttacks[i] is HitPatternRobotBGiantTp2 )
			{
			HitPatternRobotBGiantTp2	temp02 = mobAttacks[i] as HitPatternRobotBGiantTp2;
			temp02.funcPlayAtckAnim =  PlayShockAnim;
			temp02.funcStopAtckAnim = StopAttackAnim;
			temp02.funcIsLoopOverAtckAnim = IsLoopOverClip;
			temp02.funcIsLoopingIdleAnim =  IsLoopingClip;
			temp02.funcGetMuzzlePoint = GetMuzzlePointForShock;
			temp02.funcIsActiveMuzzleObj = IsActiveMuzzleObjForShock;
			}
		}
		
		mobController.refCollector.funcsRunEnable += TransferFuncsForEnable ;
		refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
		refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
		// Moves dispatch to the update slot so this setup runs only once.
		curIndex ++;
	}
	void TransferFuncsForUpdate ()
	{
		// Copies animNumber, which the movement script sets through SetAnimNumber, into the
		// Animator on each update after setup.
		mobAnimator.SetInteger(PARAMETER_INTTYPE_01, animNumber);
	}

	void TransferFuncsForEnable ()
	{
		// Restores the controller cached during setup, because IsLoopOverDeathAnim sets it to null
		// when death finishes.
		mobAnimator.runtimeAnimatorController = runtimeAnimator;
		nonMainObjectForHit.layer = refInforms.p_defalutLayer;
		
	}
	
	void PlayLoopTurnAnim()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_07, true);
	}
	
	void StopLoopTurnAnim()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_07, false);
	}
	
	void PlayDeathAnim()
	{
		// Moves the hit object to the stiff layer at death start; TransferFuncsForEnable returns
		// it to the default layer.
		nonMainObjectForHit.layer = getLayerNumberInforms.stiff;
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_08, true);
	}

	void PlayShotAnim()
	{
		// AttackNumber 1 selects the shot, 2 the shock and 0 none, while readyForAtck gates entry
		// into the attack.
		mobAnimator.SetInteger(PARAMETER_INTTYPE_02, 1);
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true);
	}
	
	void PlayShockAnim()
	{
		mobAnimator.SetInteger(PARAMETER_INTTYPE_02, 2);
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true
		);
	}
	
	void StopAttackAnim()
	{
		mobAnimator.SetInteger(PARAMETER_INTTYPE_02, 0);
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, false);
	}
	
	bool IsLoopOverDeathAnim()
	{
		// Returns true only when the death state is past 95% of its normalized time and the mob is
		// standing. At that point it assigns the stiff, clears the death flag and removes the
		// controller, which freezes the final pose.
		if( mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death) )
		{
			if( mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f &&  refInforms.v_curStand) 
			{
				RunAssignStiff();
				mobAnimator.SetBool(PARAMETER_BOOLTYPE_08, false);
				mobAnimator.runtimeAnimatorController = null;

				return true;
			}
		}
		return false;
	}
	
	UnityEngine.Vector2 GetMuzzlePointForShot()
	{
		return muzzleObjForShot.transform.position;
	}
	
	UnityEngine.Vector2 GetMuzzlePointForShock()
	{
		return muzzleObjForShock.transform.position;
	}
	
	/// <summary>
	/// Checks activeSelf, so only this object's own active flag counts, not its parents'.
	/// </summary>
	bool IsActiveMuzzleObjForShock()
	{
		if(muzzleObjForShock.activeSelf)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// The integer part of normalizedTime counts completed loops, so on a looping clip this stays
	/// true from 99% of the first pass onward, for example at 0.995 or at 1.4.
	/// </summary>
	bool IsLoopOverClip(string _name)
	{
		if( mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(_name) )
		{
			if( mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f ) 
			{
				return true;
			}
		}
		return false;
	}

	bool IsLoopingClip(string _name)
	{
		if( mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(_name) )
		{
			return true;
		}
		return false;
	}
	
	float GetSpeedFigureForAnim ()
	{
		return speedAccelerationForAnim;
	}

	void SetAnimNumber(int _value)
	{
		animNumber = _value;
	}
	
	/// <summary>
	/// Turn-end animation event that passes the current dirView to SetDirView for the parent and
	/// then stores its negation; for example, dirView 1 is passed and then becomes -1.
	/// </summary>
	void FuncEventTurnAnimOver()
	{
		int tempDirNum = -mobController.dirView;
		UnionFactorsEdit.SetDirView(mobController.dirView,gameObject.transform.parent.gameObject );
		mobController.dirView = tempDirNum;
    }

	/// <summary>
	/// Animation event that fires through the Tp1 attack found during setup; funcFireBullet stays
	/// null if no Tp1 attack exists.
	/// </summary>
	void FuncEventFireBullet()
	{
		funcFireBullet();
	}
	
	void RunAssignStiff()
	{
		MonsterStiffManager.AssignMobStiff( gameObject, GetComponent<SpriteRenderer>() );
	}
}
