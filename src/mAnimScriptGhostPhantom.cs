/*
 * Drives a ghost monster's Animator by handing its own play, stop and clip-check methods to the
 * monster's hit patterns, its movement and the shared reference collector, so those objects can
 * switch Animator bool parameters and poll clip progress without touching the Animator. Awake
 * hooks TransferFuncsCombined onto the collector's update delegate. The first call runs the
 * one-time wiring, which advances curIndex so later calls go to the per-update method. The
 * Animator controller is cached during setup, cleared when the death clip finishes and put back by
 * the enable callback.
 */
using UnityEngine;



public class mAnimScriptGhostPhantom : MonoBehaviour
{
	public MonsterController mobCtrlr;

	/// <summary>
	/// Slot 0 holds the one-time setup and slot 1 the per-update step; curIndex picks which slot
	/// runs.
	/// </summary>
	UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

	Animator mobAnimtr;

	MobAllRefObjectsCollect refInforms;
	RuntimeAnimatorController runtimeAnimtr;

	UnionFactorRead.UnionDelegateVoid funcEnableForAtckPrjc;

	[SerializeField] GameObject DmgBoxTp1;
	[SerializeField] GameObject DmgBoxTp2;

	int curIndex;

	const string PARAMETER_BOOLTYPE_01 = "readyForDeath";
	const string PARAMETER_BOOLTYPE_02 = "readyForAttack";
	const string PARAMETER_BOOLTYPE_03 = "readyForTurn";

	public const string CLIP_ATTACK = "ClipAttackGhostPhantom";
	public const string CLIP_DEATH = "ClipDeathGhostPhantom";
	public const string CLIP_TURN = "ClipTurnGhostPhantom";
	public const string CLIP_IDLE = "ClipIdleGhostPhantom";

	void Awake()
	{
		funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
		funcsTransferToCtrlr[1] = TransferFuncsForUpdate;

		// mobCtrlr must already be assigned when Awake runs, because its refCollector is read
		// here.
		mobCtrlr.refCollector.funcsRunUpdate += TransferFuncsCombined;
	}
	void TransferFuncsForInitialzation()
	{
		refInforms = mobCtrlr.refCollector;
		mobAnimtr = GetComponent<Animator>();

		// Cached so TransferFuncsForEnable can restore the controller after StopDeathAnim has set
		// it to null.
		runtimeAnimtr = mobAnimtr.runtimeAnimatorController;

		for (int i = 0; i < mobCtrlr.mobActions.Length; i++)
		{
			if(mobCtrlr.mobActions[i] is HitPatternGhostPhantom)
			{
				HitPatternGhostPhantom hitPatternGhostPhantom = mobCtrlr.mobActions[i] as HitPatternGhostPhantom;

				hitPatternGhostPhantom.animFunc = PlayAttackAnim;

				hitPatternGhostPhantom.funcStopAttackAnim = StopAttackAnim;

				hitPatternGhostPhantom.funcCheckLoopAttack = IsLoopOverAttack;

				// Both damage boxes take the damage of the matching pattern; if several patterns
				// match, the last one in mobActions sets the value.
				DmgBoxTp1.GetComponent<DmgBoxHndlrGhostPhantom>().setDamage(hitPatternGhostPhantom.GetDamage());

				DmgBoxTp2.GetComponent<DmgBoxHndlrGhostPhantom>().setDamage(hitPatternGhostPhantom.GetDamage());
			}
		}
		MotionGhostPhantom ghostMove = mobCtrlr.mobMove as MotionGhostPhantom;

		ghostMove.funcPlayTurnAnim = PlayTurnAnim;

		ghostMove.funcStopTurnAnim = StopTurnAnim;

		// The turn check reuses the generic end-of-clip test, so whoever calls it supplies the
		// clip name to compare.
		ghostMove.funcCheckLoopTurnAnim = IsLoopOverAttack;

		ghostMove.funcCheckLoopIdleAnim = IsLoopStartAttack;

		refInforms.funcsRunEnable += TransferFuncsForEnable;
		refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
		refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

		// Moves curIndex from 0 to 1, so this setup runs only once.
		curIndex++;
	}
	void TransferFuncsForUpdate()
	{
		
	}
	void TransferFuncsCombined()
	{
		funcsTransferToCtrlr[curIndex]();
	}
	void TransferFuncsForEnable()
	{
		mobAnimtr.runtimeAnimatorController = runtimeAnimtr;
	}
	void PlayAttackAnim()
	{
		mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, true);
	}
	void StopAttackAnim()
	{
		mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, false);
	}
	void PlayTurnAnim()
	{
		mobAnimtr.SetBool(PARAMETER_BOOLTYPE_03, true);
	}
	void StopTurnAnim()
	{
		mobAnimtr.SetBool(PARAMETER_BOOLTYPE_03, false);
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
	bool IsLoopingOverDeath()
	{
		if( mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH) )
		{
			// normalizedTime counts completed loops in its integer part, so any value past 0.99
			// means the clip has reached its end, for example 0.995 or 1.4.
			if(mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f )
			{
				StopDeathAnim();
				return true;
			}
		}
		return false;
	}
	bool IsLoopOverAttack(string _clipName)
	{
		if(mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
		{
			if(mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
			{
				return true;
			}
		}
		return false;
	}
	bool IsLoopStartAttack(string _clipName)
	{
		// True as soon as the named state is current, whatever its progress.
		if(mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
		{
			return true;
		}
		return false;
	}
	void FuncEventTurnAnimEnd()
	{
		// The current direction goes to SetDirView before it is replaced; for example dirView 1 is
		// passed in, then dirView becomes -1.
		int tempDir = -mobCtrlr.dirView;

		UnionFactorsEdit.SetDirView(mobCtrlr.dirView, gameObject.transform.parent.gameObject);

		mobCtrlr.dirView = tempDir;
	}
}
