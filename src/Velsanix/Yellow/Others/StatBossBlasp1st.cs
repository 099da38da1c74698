/*
 * Sets the base combat stats of a winged boss. The constructor copies the constants into the
 * current values, records 5500 as the nature HP, turns off knockback influence and sets foot type
 * and species. MobHPInitialzation later restores HP, armor, resistance, knockback values and
 * multi-piercing size on any stat object passed to it.
 */
using UnityEngine;

namespace Velsanix.Yellow.Others
{
    public class StatBossBlasp1st : MobLevelStatCollect, IMobLevelStat
    {
        public const float natureHP = 5500.0f;
        public const float natureArmor = 0.0f;
        public const float natureResistance = 0.2f;
        public const float natureKnockBackResistance = 0.0f;
        public const float natureKnockBackCount = 0.0f;
        public const float natureMultiPiecingSize = 10.0f;
        /// <summary>
        /// Copied into minHpPermitted only by the constructor; MobHPInitialzation does not reset
        /// it.
        /// </summary>
        public const float natureMinHpPermitted = -1.0f;

        private const MobFootGroup mobFootType = MobFootGroup.onWing;
        private const MobSpecies natureSpecies = MobSpecies.Boss;

        public StatBossBlasp1st(MobAllRefObjectsCollect _ref) : base(_ref)
        {
            this.curHp = natureHP;
            this.getNatureHP = natureHP;
            this.curArmor = natureArmor;
            this.curResistance = natureResistance;
            // Not tied to a constant, and MobHPInitialzation leaves it unchanged.
            this.isInfluencedByKnockBack = false;
            footType = MobFootGroup.onWing;

            this.species = MobSpecies.Boss;
            this.curKnockBackResistance = natureKnockBackResistance;
            this.curKnockBackCount = natureKnockBackCount;
            this.curMultiPiecingSize = natureMultiPiecingSize;

            this.minHpPermitted = natureMinHpPermitted;
        }

        /// <summary>
        /// Writes only the six current values; getNatureHP, foot type, species, minHpPermitted and
        /// knockback influence keep whatever the target already holds. For example, a target at
        /// 1200 HP returns to 5500.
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
