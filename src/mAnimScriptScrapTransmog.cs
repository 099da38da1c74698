/*
 * Animates a scrap monster that converts between forms, driven mostly by values that other objects
 * push in. Awake hooks TransferFuncsCombined onto the collector's update delegate. The first call
 * wires walk speed, the animation number and the turn-end check into the movement, and conversion
 * callbacks and clip checks into each HitPatternScrapTransmog. It also wires turn and death
 * callbacks into the collector, then advances curIndex. Later calls only copy animNumber, which
 * the movement sets through SetAnimNumber, into the Animator. The turn, death and conversion end
 * checks also reset their own bool parameter when they report completion.
 */
using UnityEngine;


public class mAnimScriptScrapTransmog : MonoBehaviour
{
	public MonsterController mobController;

	public DmgBoxHndlrScrapTransmog scriptForAtck;

	/// <summary>
	/// Returned unchanged by GetSpeedFigure, which the movement reads through its speedAccerlate
	/// delegate.
	/// </summary>
	public float speedAcceelerateForWalkAnim;

	MobMoveCollect mobMove;
	Animator MobAnimator;

	MobAllRefObjectsCollect refInforms;

	MobAttackCollect[] ScrapAttacks;

	int animNumber;
	int curIndex;

	UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

	UnionFactorRead.UnionDelegateVoid funcDuringTransmogTp1 = () => { };

	UnionFactorRead.UnionDelegateVoid funcDuringTransmogTp2 = () => { };

	const string PARAMETER_INTTYPE = "AnimNumber";
	const string PARAMETER_BOOLTYPE_01 = "readyForConvert";
	const string PARAMETER_BOOLTYPE_03 = "readyForJump";
	const string PARAMETER_BOOLTYPE_04 = "readyForTurn";
	const string PARAMETER_BOOLTYPE_05 = "readyForDeath";

	const string Clip_Idle = "ScrapTransmogIdleClip";
	const string Clip_Turn = "ScrapTransmogTurnClip";
	const string Clip_Death = "ScrapTransmogDeathClip";
	const string Clip_Convert_Mid = "ScrapTransmogMidClip";
	const string Clip_Hurt = "ScrapTransmogHurtClip";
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
	void TransferFuncsForInitialzation()
	{
		MobAnimator = transform.GetComponent<Animator>();

		refInforms = mobController.refCollector;
		mobMove = mobController.refCollector.getMobMove;

		// Holds a reference to the controller's array, so it sees the same elements.
		ScrapAttacks = mobController.mobActions;

		if (mobMove is MotionsScrapTransmog)
		{
			MotionsScrapTransmog motion = mobMove as MotionsScrapTransmog;

			motion.speedAccerlate = GetSpeedFigure;

			motion.funcSetAnimNumber = SetAnimNumber;

			motion.FuncIsLoopEndTurnAnim = IsLoopingOverTurnClip;
		}
		for (int i = 0; i < ScrapAttacks.Length; i++)
		{
			if(ScrapAttacks[i] is HitPatternScrapTransmog)
			{
				HitPatternScrapTransmog hitPatternTransmog = ScrapAttacks[i] as HitPatternScrapTransmog;

				// The += chains these onto any delegates the pattern already holds instead of
				// replacing them.
				hitPatternTransmog.funcPlayConvertAnim += PlayConvertAnim;

				hitPatternTransmog.funcStopConvertAnim += StopConvertAnim;

				hitPatternTransmog.funcIsLoopingIdleAnim = IsLoopingIdleClip;

				hitPatternTransmog.funcIsLoopOverClip += IsLoopOverConvertAnimClip;

				hitPatternTransmog.funcIsLoopingAttackAnim += IsLoopingTransmogClip;

				// With several matching patterns, the last one's damage and knockback remain on
				// the damage box.
				scriptForAtck.damageValue = hitPatternTransmog.GetDamageValue();

				scriptForAtck.knockBackValue = hitPatternTransmog.GetknockBackValue();
			}
		}
		// 터닝 
		mobController.refCollector.funcPlayTurnAnim = PlayTurnAnim;
		// 죽음
		refInforms.funcsIsLoopOverDeathClip = IsLoopOverDeathAnimClip;
		// The death-check line above uses =, replacing any delegates already on
		// funcsIsLoopOverDeathClip, while this line adds with +=.
		refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

		curIndex++;
	}
	void TransferFuncsForUpdate()
	{
		// animNumber changes only through SetAnimNumber, so this rewrites the last value the
		// movement pushed.
		MobAnimator.SetInteger(PARAMETER_INTTYPE, animNumber);
	}
	bool IsLoopingIdleClip()
	{
		if(MobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Idle))
		{
			return true;
		}
		return false;
	}
	bool IsLoopingOverTurnClip()
	{
		if(MobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Turn))
		{
			if (MobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
			{
				StopTurnAnim();
				return true;
			}
		}
		return false;
	}
	bool IsLoopOverDeathAnimClip()
	{
		if(MobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death))
		{
			// Fires earlier than the other end checks: a value of 0.96 reports done here, where a
			// 0.99 threshold would not.
			if(MobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
			{
				StopDeathAnim();
				return true;
			}
		}
		return false;
	}
	bool IsLoopOverConvertAnimClip()
	{
		if(MobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Convert_Mid))
		{
			if(MobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
			{
				// Clears readyForConvert as the conversion clip ends, so the conversion is not
				// restarted.
				MobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);

				return true;
			}
		}
		return false;
	}
	bool IsLoopingTransmogClip()
	{
		// True while the Animator is in either the conversion state or the hurt state, at any
		// progress.
		if (MobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Convert_Mid) || MobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Hurt))
		{
			return true;
		}
		return false;
	}
	float GetSpeedFigure()
	{
		return speedAcceelerateForWalkAnim;
	}
	void SetAnimNumber(int _value)
	{
		animNumber = _value;
	}
	void PlayTurnAnim()
	{
		MobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true);
	}
	void PlayDeathAnim()
	{
		MobAnimator.SetBool(PARAMETER_BOOLTYPE_05, true);
	}
	void PlayConvertAnim()
	{
		MobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
	}
	void StopConvertAnim()
	{
		MobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
	}
	void StopDeathAnim()
	{
		MobAnimator.SetBool(PARAMETER_BOOLTYPE_05, false);
	}
	void StopTurnAnim()
	{
		MobAnimator.SetBool(PARAMETER_BOOLTYPE_04, false);
	}
	void FuncEventTurnAnimOver()
	{
		int tempDir = -mobController.dirView;

		// The old direction is passed to SetDirView first; dirView 1 goes in and is then stored as
		// -1.
		UnionFactorsEdit.SetDirView(mobController.dirView, transform.parent.gameObject);

		mobController.dirView = tempDir;

		refInforms.v_tokenTurn = true;
	}
}
