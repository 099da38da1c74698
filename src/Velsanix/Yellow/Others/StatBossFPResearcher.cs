/*
 * Sets the base combat stats of a winged boss with 900 HP. The constructor copies the constants
 * into the current values, records nature HP, turns off knockback influence and sets foot type and
 * species. MobHPInitialzation restores the six current combat values on any stat object it
 * receives.
 */
using UnityEngine;

namespace Velsanix.Yellow.Others
{
    public class StatBossFPResearcher : MobLevelStatCollect, IMobLevelStat
    {
        public const float natureHP = 900.0f;
        public const float natureArmor = 0.0f;
        public const float natureResistance = 0.15f;
        public const float natureKnockBackResistance = 0.0f;
        public const float natureKnockBackCount = 0.0f;
        public const float natureMultiPiecingSize = 10.0f;
        /// <summary>
        /// Assigned to minHpPermitted only in the constructor; this value is 200, and the reset
        /// method does not touch it.
        /// </summary>
        public const float natureMinHpPermitted = 200.0f;

        private const MobFootGroup mobFootType = MobFootGroup.onWing;
        private const MobSpecies natureSpecies = MobSpecies.Boss;

        public StatBossFPResearcher(MobAllRefObjectsCollect _ref) : base(_ref)
        {
            this.curHp = natureHP;
            this.getNatureHP = natureHP;
            this.curArmor = natureArmor;
            this.curResistance = natureResistance;
            // Set only here; MobHPInitialzation does not restore it.
            this.isInfluencedByKnockBack = false;
            footType = MobFootGroup.onWing;

            this.species = MobSpecies.Boss;
            this.curKnockBackResistance = natureKnockBackResistance;
            this.curKnockBackCount = natureKnockBackCount;
            this.curMultiPiecingSize = natureMultiPiecingSize;

            this.minHpPermitted = natureMinHpPermitted;
        }

        /// <summary>
        /// Resets HP, armor, resistance, knockback resistance and count, and multi-piercing size,
        /// and nothing else. For example, a target at 150 HP returns to 900 with 0.15 resistance.
        /// </summary>
        public void MobHPInitialzation(MobLevelStatCollect _mobStat)
        {
            _mobStat.curHp = natureHP;
            _mobStat.curArmor = natureArmor;
            _mobStat.curResistance = natureResistance;
            _mobStat.curKnockBackResistance = natureKnockBackResistance;
            _mobStat.curKnockBackCount = natureKnockBackCount;
            _mobStat.curMultiPiecingSize = natureMultiPiecingSize;
        }
    }
}
