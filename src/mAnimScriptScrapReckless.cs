/*
 * Animates a scrap monster with two attacks: a strike whose damage placement fires through
 * FuncEventDefaultAttack, and a rush. Awake hooks TransferFuncsCombined onto the collector's
 * update delegate. The first call re-reads the controller from the parent, wires turn, rush,
 * attack and death delegates into the movement and hit patterns, copies damage and knockback into
 * the rush damage box, then advances curIndex. Every later call picks a locomotion number from the
 * airborne, moving and idle tests and writes it to the AnimNumber parameter. Attack and turn state
 * go separately through the AttackNumber parameter and bool parameters.
 */
using UnityEngine;

public class mAnimScriptScrapReckless : MonoBehaviour
{
	public MonsterController mobController;

	[SerializeField] GameObject muzzleObjForAtck2;
	[SerializeField] DamageBoxHandlerRecklessRush scriptForAtck2;
	[SerializeField] GameObject muzzleObjForAtck1;

	MobAttackCollect MobAttackCollector;
	Animator mobAnimator;
	RuntimeAnimatorController runtimeAnimator;

	delegate bool AnimStateFunc();
	/// <summary>
	/// StateVarianceDetector scans these from the highest index down, so a higher index wins when
	/// several tests pass.
	/// </summary>
	AnimStateFunc[] AnimStates = new AnimStateFunc[3];

	int animNumber;
	int curIndex;

	MobAllRefObjectsCollect refInforms;

	UnionFactorRead.UnionDelegateVoid funcPlaceDamageBox;

	UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

	MotionsScrapReckless motion;

	const string PARAMETER_INTTYPE_01 = "AnimNumber";
	const string PARAMETER_INTTYPE_02 = "AttackNumber";

	const string PARAMETER_BOOLTYPE_01 = "readyForAttack";
	const string PARAMETER_BOOLTYPE_02 = "readyForDeath";
	const string PARAMETER_BOOLTYPE_03 = "readyForTurn";
	const string CLIP_ATTACK = "ScrapRecklessAttackClip";
	const string CLIP_RUSH = "ScrapRecklessRushClip";
	const string CLIP_IDLE = "ScrapRecklessIdleClip";
	const string CLIP_DEATH = "ScrapRecklessDeathClip";

	void Awake()
	{
		funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
		funcsTransferToCtrlr[1] = TransferFuncsForUpdate;

		// Awake uses the Inspector-assigned mobController, while the setup below replaces it with
		// the parent's MonsterController.
		mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
	}
	void TransferFuncsCombined()
	{
		funcsTransferToCtrlr[curIndex]();
	}
	void TransferFuncsForInitialzation()
	{
		mobAnimator = transform.GetComponent<Animator>();

		// Overwrites the serialized reference with the parent's controller, so the parent object
		// must carry a MonsterController.
		mobController = transform.parent.GetComponent<MonsterController>();

		refInforms = transform.parent.GetComponent<MonsterController>().refCollector;

		runtimeAnimator = mobAnimator.runtimeAnimatorController;

		// motion is set only here, and the rush branch below writes to it, so that branch needs
		// mobMove to be a MotionsScrapReckless.
		if (mobController.mobMove is MotionsScrapReckless)
		{
			motion = mobController.mobMove as MotionsScrapReckless;

			// 터닝 
			mobController.refCollector.funcPlayTurnAnim = PlayTurnAnimRun;
			// 돌진 중지
			motion.funcStopRushAnim = PlayRushOverAnimRun;
		}
		for (int i = 0; i < mobController.mobActions.Length; i++)
		{
			MobAttackCollector = mobController.mobActions[i];

			if(MobAttackCollector is HitPatternScrapRecklessTp1)
			{
				HitPatternScrapRecklessTp1 scrapRecklessTp1 = MobAttackCollector as HitPatternScrapRecklessTp1;

				scrapRecklessTp1.funcisLoopOverAtck = IsAttackAnimOver;

				scrapRecklessTp1.funcisLoopingIdle = IsLoopingIdleAnim;

				scrapRecklessTp1.funcPlayAnim = PlayClipForAtckTp1;

				scrapRecklessTp1.funcStopAnim = StopClipForAtckTp1;

				scrapRecklessTp1.funcGetMuzzlePoint = GetMuzzlePointForAtck1;

				// FuncEventDefaultAttack later calls this RunAttack; with several Tp1 patterns the
				// last one is kept.
				funcPlaceDamageBox = scrapRecklessTp1.RunAttack;
			}
			else if(MobAttackCollector is HitPatternScrapRecklessTp2)
			{
				HitPatternScrapRecklessTp2 scrapRecklessTp2 = MobAttackCollector as HitPatternScrapRecklessTp2;

				scrapRecklessTp2.funcIsLoopingRush = IsLoopingRushAnim;

				scrapRecklessTp2.funcPlayAnim = PlayRushAttackAnimRun;

				scrapRecklessTp2.funcStopAnim = PlayRushOverAnimRun;

				scrapRecklessTp2.funcIsLoopStartIdle = IsLoopingIdleAnim;

				// Lets the movement ask the rush pattern whether it has collided with the ground.
				motion.funcCheckActive = scrapRecklessTp2.IsCollisionToGround;

				scrapRecklessTp2.funcGetEndPoint = GetMuzzlePointForAtck2;

				// Damage and knockback are copied into the rush damage box once, during setup.
				scriptForAtck2.damageValue = scrapRecklessTp2.GetDamage();

				scriptForAtck2.knockBackValue = scrapRecklessTp2.GetKnockBack();
			}
		}

		// 0번 인덱스 = Idle
		AnimStates[0] = IsKeeping;
		// 1번 인덱스 = Walk
		AnimStates[1] = IsMoving;
		// 2번 인덱스 = AirStand
		AnimStates[2] = isInAir;

		curIndex++;
		refInforms.funcsIsLoopOverDeathClip += IsDeathAnimOver;
		refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
		mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
	}
	void TransferFuncsForUpdate()
	{
		// If no test passes, animNumber keeps its previous value and that value is written again.
		StateVarianceDetector();

		mobAnimator.SetInteger(PARAMETER_INTTYPE_01, animNumber);
	}
	void TransferFuncsForEnable()
	{
		mobAnimator.runtimeAnimatorController = runtimeAnimator;
	}
	bool isInAir()
	{
		if(!refInforms.v_curStand)
		{
			return true;
		}
		return false;
	}
	bool IsKeeping()
	{
		// The strict comparisons leave a gap: at an absolute x velocity of exactly 0.1 neither
		// IsKeeping nor IsMoving is true.
		if(Mathf.Abs(refInforms.getMobRigid.velocity.x) < 0.1f)
		{
			return true;
		}
		return false;
	}
	bool IsMoving()
	{
		if (Mathf.Abs(refInforms.getMobRigid.velocity.x) > 0.1f)
		{
			return true;
		}
		return false;
	}
	bool StateVarianceDetector()
	{
		// Checks indices 2, 1, 0 and stops at the first true test. Airborne at vx 3 gives 2,
		// grounded at vx 3 gives 1, and grounded at vx 0 gives 0.
		for (int i = AnimStates.Length - 1; i > -1; i--)
		{
			if (AnimStates[i]())
			{
				animNumber = i;
				return true;
			}
		}
		return false;
	}
	void PlayClipForAtckTp1()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
		mobAnimator.SetInteger(PARAMETER_INTTYPE_02, 1);
	}
	void PlayRushAttackAnimRun()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
		mobAnimator.SetInteger(PARAMETER_INTTYPE_02, 2);
	}
	/// <summary>
	/// Serves both as the rush stop and as the Tp2 stop delegate, clearing readyForAttack and
	/// setting AttackNumber back to 0.
	/// </summary>
	void PlayRushOverAnimRun()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
		mobAnimator.SetInteger(PARAMETER_INTTYPE_02, 0);
	}
	void PlayTurnAnimRun()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, true);
	}
	void PlayDeathAnim()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, true);
	}
	void StopDeathAnim()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, false);
	}
	void StopClipForAtckTp1()
	{
		mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
		mobAnimator.SetInteger(PARAMETER_INTTYPE_02, 0);
	}
	bool IsLoopingIdleAnim()
	{
		if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_IDLE))
		{
			return true;
		}
		return false;
	}
	bool IsAttackAnimOver()
	{
		if(mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_ATTACK))
		{
			if(mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
			{
				return true;
			}
		}
		return false;
	}
	bool IsLoopingRushAnim()
	{
		if(mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_RUSH))
		{
			return true;
		}
		return false;
	}
	bool IsDeathAnimOver()
	{
		if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
		{
			if(mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
			{
				StopDeathAnim();
				// The controller is cleared after the bool reset, and TransferFuncsForEnable
				// restores the cached one.
				mobAnimator.runtimeAnimatorController = null;
				return true;
			}
		}
		return false;
	}

	Vector2 GetMuzzlePointForAtck2()
	{
		return muzzleObjForAtck2.transform.position;
	}

	Vector2 GetMuzzlePointForAtck1()
	{
		return muzzleObjForAtck1.transform.position;
	}

	void SettingStiff()
	{
		MonsterStiffManager.AssignMobStiff(this.gameObject, this.GetComponent<SpriteRenderer>());
	}

	void FuncEventDefaultAttack()
	{
		funcPlaceDamageBox();
	}
	void FuncEventTurnAnimOver()
	{
		// Example: dirView -1 is passed to SetDirView, then dirView becomes 1.
		int tempDir = -mobController.dirView;

		UnionFactorsEdit.SetDirView(mobController.dirView, gameObject.transform.parent.gameObject);

		mobController.dirView = tempDir;

		// Marks the turn as done and clears the readyForTurn flag that PlayTurnAnimRun set.
		refInforms.v_tokenTurn = true;

		mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, false);
	}
}
