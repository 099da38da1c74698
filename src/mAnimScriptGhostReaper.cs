/*
 * Binds a ranged ghost monster's hit pattern and death handling to its Animator, using an integer
 * parameter to start and stop the attack and a bool for death. Awake hooks TransferFuncsCombined
 * onto the collector's update delegate. Its first call wires the delegates and advances curIndex,
 * and each later call runs a proximity check that switches tracking on. The hit pattern also
 * receives the muzzle position and supplies the damage-box method that FuncEventPlaceDmgBox later
 * invokes.
 */
using UnityEngine;


public class mAnimScriptGhostReaper : MonoBehaviour
{
	public MonsterController mobCtrlr;

	UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

	Animator mobAnimtr;

	MobAllRefObjectsCollect refInforms;
	RuntimeAnimatorController runtimeAnimtr;

	const string PARAMETER_INTTYPE_01 = "AtckNumber";
	const string PARAMETER_BOOLTYPE_01 = "readyForDeath";

	[SerializeField] GameObject muzzleObj;

	UnionFactorRead.UnionDelegateVoid funcEnablemdgBox;

	public float valueRayPrgr = 0.1f;

	public const string CLIP_ATTACK = "ClipAttackGhostReaper";
	public const string CLIP_DEATH = "ClipDeathGhostReaper";

	int curIndex;

	void Awake()
	{
		funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
		funcsTransferToCtrlr[1] = TransferFuncsForUpdate;

		mobCtrlr.refCollector.funcsRunUpdate += TransferFuncsCombined;
	}
	void TransferFuncsForInitialzation()
	{
		refInforms = mobCtrlr.refCollector;
		mobAnimtr = GetComponent<Animator>();

		// Cached so TransferFuncsForEnable can put the controller back after StopDeathAnim sets it
		// to null.
		runtimeAnimtr = mobAnimtr.runtimeAnimatorController;

		for (int i = 0; i < mobCtrlr.mobActions.Length; i++)
		{
			if (mobCtrlr.mobActions[i] is HitPatternGhostReaper)
			{
				HitPatternGhostReaper hitPatternGhostReaper = mobCtrlr.mobActions[i] as HitPatternGhostReaper;

				hitPatternGhostReaper.animFunc = PlayAttackAnim;

				hitPatternGhostReaper.funcCheckLoopAttack = IsLoopOverAttack;

				hitPatternGhostReaper.funcStopAttackAnim = StopAttackAnim;

				hitPatternGhostReaper.funcGetMuzzlePoint = GetMuzzlePoint;

				// FuncEventPlaceDmgBox invokes this stored method, so a HitPatternGhostReaper must
				// be present in mobActions before that event runs.
				funcEnablemdgBox = hitPatternGhostReaper.PlaceDmgBox;
			}
		}

		refInforms.funcsRunEnable += TransferFuncsForEnable;
		refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
		refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

		curIndex++;
	}
	void TransferFuncsForUpdate()
	{
		// Once tracking is on it stays on, because this method never clears it.
		if(refInforms.p_enableTrack)
		{
			return;
		}
		// Compares squared 2D distance with 81, which is a 9-unit radius without a square root. An
		// offset of (6, 6) gives 72 and enables tracking, while (6, 7) gives 85 and does not; the
		// Vector2 cast drops z.
		if(((Vector2)(UnionFactorRead.player.transform.position - transform.position)).sqrMagnitude < 81f)
		{
			refInforms.p_enableTrack = true;
		}
	}
	void TransferFuncsCombined()
	{
		funcsTransferToCtrlr[curIndex]();
	}
	void TransferFuncsForEnable()
	{
		mobAnimtr.runtimeAnimatorController = runtimeAnimtr;
	}
	void StopAttackAnim()
	{
		mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, 0);
	}
	void PlayAttackAnim()
	{
		// StopAttackAnim writes 0 to the same parameter, so attack state is a single integer
		// rather than a bool.
		mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, 1);
	}
	void PlayDeathAnim()
	{
		mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
	}
	void StopDeathAnim()
	{
		mobAnimtr.runtimeAnimatorController = null;
		mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
	}
	bool IsLoopOverAttack(string _clipName)
	{
		if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
		{
			if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
			{
				return true;
			}
		}
		return false;
	}
	bool IsLoopStartAttack(string _clipName)
	{
		if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
		{
			return true;
		}
		return false;
	}
	bool IsLoopingOverDeath()
	{
		if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
		{
			// Past 0.99 the clip has reached its end; the controller is then cleared and true is
			// returned.
			if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
			{
				StopDeathAnim();
				return true;
			}
		}
		return false;
	}
	Vector2 GetMuzzlePoint()
	{
		// The world position is narrowed to Vector2, dropping z.
		return muzzleObj.transform.position;
	}
	void FuncEventPlaceDmgBox()
	{
		funcEnablemdgBox();
	}
	void FuncEventStopMovement()
	{
		refInforms.p_moveState = MobMoveStateGroup.Stop;
		// isAttackable is static, so this reopens attacks for every HitPatternGhostReaper at once.
		HitPatternGhostReaper.isAttackable = true;
	}
}
