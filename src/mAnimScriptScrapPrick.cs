/*
 * Links a scrap-prick mob's Animator to its attack, movement and death scripts. Awake adds one
 * update callback. Its first run wires delegates, copies the first matching attack's damage and
 * knockback into the damage box and builds the state tests. After that, each update derives an
 * anim number from grounding and horizontal velocity and sends it to the Animator.
 */
using UnityEngine;
using static UnionFactorRead;

public class mAnimScriptScrapPrick : MonoBehaviour
{
	public MonsterController mobController ; 

	[SerializeField] private DmgBoxScrapPrick scriptForAtck;
	
	MobAttackCollect MobAttackCollector;
	private	Animator mobAnimator;

	delegate bool AnimStateFunc ();
	/// <summary>
	/// An entry's index is the anim number: 0 for zero x velocity, 1 for nonzero x velocity, 2 for
	/// not standing.
	/// </summary>
	AnimStateFunc [] AnimStates = new AnimStateFunc[3] ;
	UnionDelegateVoid [] funcsTransferToCtrlr = new	UnionDelegateVoid[2] ;

	int AnimNumber ;
	int curIndex;

	MobAllRefObjectsCollect refInforms;
	
	const string PARAMETER_INTTYPE = "AnimNumber";
	
	const string PARAMETER_BOOLTYPE_01 = "readyForAttack";
	const string PARAMETER_BOOLTYPE_02 = "readyForDeath";
	const string PARAMETER_BOOLTYPE_03 = "readyForTurn";
	
	public const string CLIP_ATTACK = "PrickScrapAttackClip";
	public const string CLIP_DEATH = "PrickScrapDeathClip";
	public const string CLIP_TURN = "PrickScrapTurnClip";
	public const string CLIP_IDLE = "PrickScrapIdleClip";
	public const string CLIP_WALK = "PrickScrapWalkClip";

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
		mobController = transform.parent.GetComponent<MonsterController>();
		refInforms = transform.parent.GetComponent<MonsterController>().refCollector;
		
		for(int a = 0 ; a < mobController.mobActions.Length; a ++)
		{
			// This field is reused only as the loop's current element.
			MobAttackCollector = mobController.mobActions[a];
			if(  MobAttackCollector is HitPatternScrapPrick )
			{
				HitPatternScrapPrick temp = MobAttackCollector as HitPatternScrapPrick;
				temp.funcPlayAtckAnim = PlayAttackAnim;
				temp.funcStopAtckAnim = StopAttackAnim;
				
				temp.funcIsLoopingWalk = IsLoopingClip;
				temp.funcIsLoopOverAtck= IsLoopOverClip;
				
				// The loop breaks after the first matching attack, so only that attack's damage
				// and knockback reach the damage box.
				scriptForAtck.damage = temp.GetDamage();
				scriptForAtck.knockBack = temp.GetKNOCKBACK();
				break;
			}	
		}

		for(int i = 0 ; i < AnimStates.Length; i ++)
		{
			switch (i)
			{
				case (0) : AnimStates[i] =	IsKeeping; break;
				case (1) : AnimStates[i] = IsMoving; break;
				case (2) : AnimStates[i] = isInAir; break;
			}
		}
		
		MotionsScrapPrick temp02 = refInforms.getMobMove as MotionsScrapPrick;
		temp02.funcPlayTurnAnim = PlayTurnAnim;
		temp02.funcStopTurnAnim = StopTurnAnim;
		temp02.funcIsLoopingIdle = IsLoopingClip;
		temp02.funcIsLoopOverTurn= IsLoopOverClip;

		refInforms.funcsIsLoopOverDeathClip += IsDeathAnimOver;
		refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
		// Switches dispatch to the update slot so setup runs only once.
		curIndex ++ ;
	}
	
	void TransferFuncsForUpdate ()
	{
		StateVarianceDetector();
		mobAnimator.SetInteger(PARAMETER_INTTYPE, AnimNumber);
	}

	bool isInAir()
	{
		return !refInforms.v_curStand ;
	}

	bool IsKeeping()
	{
		// Exact comparison with zero, so any nonzero drift in velocity.x counts as moving.
		return refInforms.getMobRigid.velocity.x == 0 ;
	}
	
	bool IsMoving()
	{
		return refInforms.getMobRigid.velocity.x != 0 ;
	}

	bool StateVarianceDetector()
	{
		// Scanning downward lets the airborne state (2) outrank the ground states; for example, a
		// falling mob with zero x speed gets 2. IsKeeping and IsMoving are complementary, so some
		// entry always matches.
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

	void PlayAttackAnim()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
	}

	void PlayTurnAnim()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, true);
	}

	void PlayDeathAnim()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, true);
	}

	void StopAttackAnim()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
	}

	void StopTurnAnim()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, false);
	}

	void StopDeathAnim()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, false);
	}

	bool IsDeathAnimOver()
	{
		if( mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH) )
		{
			// Uses a 0.9 threshold, earlier than the 0.99 used in IsLoopOverClip, and clears the
			// death flag before reporting completion.
			if( mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f ) 
			{
				mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, false);
				return true;
			}
		}
		return false;
	}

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

	
	/// <summary>
	/// Turn-end animation event: passes the current dirView to SetDirView for the parent, then
	/// stores its negation.
	/// </summary>
	void FuncEventTurnAnimOver()
	{
		int tempDirNum = -mobController.dirView;
		UnionFactorsEdit.SetDirView(mobController.dirView,gameObject.transform.parent.gameObject );
		mobController.dirView = tempDirNum;
    }
	
}
