/*
 * Connects a waste-cleaner robot's Animator to its movement, attack and death handling. Awake adds
 * one update callback. Its first run wires delegates into the movement object and into each
 * matching attack, subscribes the death hooks and builds a list of velocity tests. After that,
 * each update picks an anim number from horizontal speed and sends it to the Animator. The turn
 * and death flags are set by the Play methods and cleared by the matching loop-over checks.
 */
using UnityEngine;
using static UnionFactorRead;

public class mAnimScriptRobotWasteCleaner : MonoBehaviour
{
	public MonsterController mobController ; 
	
	[SerializeField] private GameObject muzzleObjForAtck;
	[SerializeField] private AudioSourceController scriptForShotEfcSound;
	[SerializeField] private GameObject efcObjForAttack;

	private	MotionsRobotWasteCleaner mobMove;
	private	Animator mobAnimator;

	/// <summary>
	/// An entry's index is the anim number it produces: 0 for keeping still, 1 for moving.
	/// </summary>
	UnionDelegateBool [] AnimStates = new	UnionDelegateBool[2] ;
	UnionDelegateVoid[] funcsTransferToCtrlr = new UnionDelegateVoid[2];

	int AnimNumber ;
	int curIndex;

	MobAllRefObjectsCollect refInforms;
	
	const string PARAMETER_INTTYPE = "AnimNumber";
	const string PARAMETER_BOOLTYPE_01 = "readyForDeath";
	const string PARAMETER_BOOLTYPE_02 = "readyForTurn";
	
	const string CLIP_DEATH = "ClipIDeathWasteRobot";
	const string CLIP_Turn = "ClipTurnWasteRobot";

	void Awake()
	{
		funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
		funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
		mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
	}
	
	void TransferFuncsCombined()
	{
		funcsTransferToCtrlr[curIndex]();
	}

	void TransferFuncsForInitialzation ()
	{		
		mobAnimator = transform.GetComponent<Animator>();
		// Replaces mobController with the parent's controller; Awake used the inspector value
		// before this.
		mobController = transform.parent.GetComponent<MonsterController>();
		refInforms = transform.parent.GetComponent<MonsterController>().refCollector;
		
		mobMove = mobController.refCollector.getMobMove as MotionsRobotWasteCleaner;
		mobMove.funcPlayTurnAnim = PlayTurnAnim;
		mobMove.funcIsLoopOverTurnAnim = IsLoopOverTurnAnim;

		for(int i = 0 ; i < AnimStates.Length; i ++)
		{
			switch (i)
			{
				case (0) : AnimStates[i] =	IsKeeping; break;
				case (1) : AnimStates[i] = IsMoving; break;
			}
		}
		
		for(int a = 0 ; a < mobController.mobActions.Length; a ++)
		{
			if(  mobController.mobActions[a] is HitPatternRobotWasteCleaner )
			{
				HitPatternRobotWasteCleaner temp = mobController.mobActions[a] as HitPatternRobotWasteCleaner;
				temp.funcGetMuzzlePoint = GetMuzzlePointForAtck;
				temp.funcPlayEfcSound = PlayShotEfcSound ;
				// Hides the attack effect object when the attack animation loop ends.
				temp.funcLoopOverAtckAnim = StopShotEfcObject;
			}
		}
			
		refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
		refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
		// The stiff is assigned after death through the after-death hook, not inside the
		// death-clip check.
		refInforms.funcsRunAfterDeath += RunAssignStiff;
		curIndex ++ ;
	}
	
	void TransferFuncsForUpdate ()
	{
		StateVarianceDetector();
		mobAnimator.SetInteger(PARAMETER_INTTYPE, AnimNumber);
	}

	bool IsKeeping()
	{
		// With a threshold of 0.3 on |velocity.x|, a speed of exactly 0.3 passes neither test, so
		// StateVarianceDetector returns false and AnimNumber keeps its previous value.
		return Mathf.Abs(refInforms.getMobRigid.velocity.x) < 0.3f ;
	}

	bool IsMoving()
	{
		return Mathf.Abs(refInforms.getMobRigid.velocity.x) > 0.3f;
	}

	bool StateVarianceDetector()
	{
		// Scans from the highest index down, so the later state wins; for example, a speed of 0.5
		// makes IsMoving at index 1 true and gives AnimNumber 1.
		for( int i = AnimStates.Length -1; i > -1 ; i --)
		{
			if( AnimStates[i]())
			{
				AnimNumber = i;
				return true;
			}
		}
		return false;
	}
	
	void PlayShotEfcSound()
	{
		// Starts the attack sound and shows the attack effect together.
		scriptForShotEfcSound.PlayAudio(true);
		efcObjForAttack.SetActive(true);
	}
	
	void StopShotEfcObject()
	{
		efcObjForAttack.SetActive(false);
	}

	void PlayTurnAnim()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, true);
	}

	void PlayDeathAnim()
	{
		// Stops any attack sound still playing before death starts.
		scriptForShotEfcSound.StopAudio();
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
	}

	bool IsLoopOverDeathAnim()
	{
		if( mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH) )
		{
			// When the death clip passes 99%, the death flag is cleared here and completion is
			// reported.
			if( mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f ) 
			{
				mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
				return true;
			}
		}
		return false;
	}

	bool IsLoopOverTurnAnim()
	{
		if( mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_Turn) )
		{
			if( mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f ) 
			{
				// The turn check clears its own flag when the clip finishes, so the movement
				// script needs no separate stop call.
				mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, false);
				return true;
			}
		}
		return false;
	}

	UnityEngine.Vector2 GetMuzzlePointForAtck()
	{
		return muzzleObjForAtck.transform.position;
	}
	
	/// <summary>
	/// Turn-end animation event: passes the current dirView to SetDirView, then stores its
	/// negation.
	/// </summary>
	void FuncEventTurnAnimOver()
	{	
		int tempDirNum = -mobController.dirView;
		UnionFactorsEdit.SetDirView(mobController.dirView,gameObject.transform.parent.gameObject );
		mobController.dirView = tempDirNum;
    }

	void RunAssignStiff()
	{
		MonsterStiffManager.AssignMobStiff( gameObject, GetComponent<SpriteRenderer>() );
	}
}
