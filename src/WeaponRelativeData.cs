/*
 * Builds a fixed stat table for 43 weapons when the component wakes. Awake allocates the array,
 * and InputData writes damage, fire rate, mobility and a feature id list into every index from 0
 * to 42. The public array is indexed by weapon number and holds data only once this Awake has run.
 * Changing one weapon means editing its line in each of the four blocks.
 */
using UnityEngine;


public class WeaponRelativeData : MonoBehaviour
{
    /// <summary>
    /// Replaced in Awake by a fresh 43-entry array, so anything assigned before Awake is discarded.
    /// </summary>
    public WeaponData[] weaponData;

    private void Awake()
    {
        // This length fixes the valid indices at 0-42. Adding a weapon needs a larger length here
        // and a line in every block of InputData; otherwise its stats stay 0 and its feature array
        // stays null.
        weaponData = new WeaponData[43];

        InputData();
    }

    /// <summary>
    /// A struct, so each array slot holds its own values. weaponData[i].damage = x writes straight
    /// into the slot, but changing a copy held in a local leaves the array untouched.
    /// </summary>
    public struct WeaponData
    {
        /// <summary>
        /// Damage, fire rate and mobility all use values from 0 to 6 across the table.
        /// </summary>
        public int damage;
        public int fireRate;
        public int mobility;
        /// <summary>
        /// Either the single value -1 or one or more non-negative ids. The ids are not sorted
        /// (weapon 41 lists 21 before 16) and repeat across weapons, such as 22 on weapons 4, 5 and
        /// 17.
        /// </summary>
        public int[] feature;
    }

    /// <summary>
    /// Fills the table one field at a time in four blocks, each running from index 0 to 42, so a
    /// weapon's record is spread over four distant lines. Weapon 4, for instance, gets damage 3,
    /// fire rate 2, mobility 4 and features {2, 22}.
    /// </summary>
    private void InputData()
    {
        //데미지
        weaponData[0].damage = 1;
        // Damage peaks at 6 on weapons 21, 24, 26 and 34 and is 0 on weapons 23, 35 and 39.
        weaponData[1].damage = 1;
        weaponData[2].damage = 2;
        weaponData[3].damage = 2;
        weaponData[4].damage = 3;
        weaponData[5].damage = 3;
        weaponData[6].damage = 1;
        weaponData[7].damage = 2;
        weaponData[8].damage = 1;
        weaponData[9].damage = 2;
        weaponData[10].damage = 1;
        weaponData[11].damage = 1;
        weaponData[12].damage = 1;
        weaponData[13].damage = 5;
        weaponData[14].damage = 4;
        weaponData[15].damage = 5;
        weaponData[16].damage = 5;
        weaponData[17].damage = 2;
        weaponData[18].damage = 3;
        weaponData[19].damage = 5;
        weaponData[20].damage = 4;
        weaponData[21].damage = 6;
        weaponData[22].damage = 3;
        weaponData[23].damage = 0;
        weaponData[24].damage = 6;
        weaponData[25].damage = 5;
        weaponData[26].damage = 6;
        weaponData[27].damage = 2;
        weaponData[28].damage = 3;
        weaponData[29].damage = 4;
        weaponData[30].damage = 4;
        weaponData[31].damage = 5;
        weaponData[32].damage = 1;
        weaponData[33].damage = 2;
        weaponData[34].damage = 6;
        weaponData[35].damage = 0;
        weaponData[36].damage = 1;
        weaponData[37].damage = 1;
        weaponData[38].damage = 2;
        weaponData[39].damage = 0;
        weaponData[40].damage = 1;
        weaponData[41].damage = 2;
        weaponData[42].damage = 4;

        //연사
        weaponData[0].fireRate = 4;
        // Fire rate is 0 on weapons 26 and 34 and reaches 6 on weapons such as 11, 12 and 23.
        weaponData[1].fireRate = 4;
        weaponData[2].fireRate = 3;
        weaponData[3].fireRate = 3;
        weaponData[4].fireRate = 2;
        weaponData[5].fireRate = 3;
        weaponData[6].fireRate = 5;
        weaponData[7].fireRate = 3;
        weaponData[8].fireRate = 5;
        weaponData[9].fireRate = 4;
        weaponData[10].fireRate = 4;
        weaponData[11].fireRate = 6;
        weaponData[12].fireRate = 6;
        weaponData[13].fireRate = 2;
        weaponData[14].fireRate = 3;
        weaponData[15].fireRate = 3;
        weaponData[16].fireRate = 3;
        weaponData[17].fireRate = 4;
        weaponData[18].fireRate = 3;
        weaponData[19].fireRate = 2;
        weaponData[20].fireRate = 2;
        weaponData[21].fireRate = 1;
        weaponData[22].fireRate = 3;
        weaponData[23].fireRate = 6;
        weaponData[24].fireRate = 1;
        weaponData[25].fireRate = 2;
        weaponData[26].fireRate = 0;
        weaponData[27].fireRate = 4;
        weaponData[28].fireRate = 3;
        weaponData[29].fireRate = 2;
        weaponData[30].fireRate = 2;
        weaponData[31].fireRate = 1;
        weaponData[32].fireRate = 5;
        weaponData[33].fireRate = 2;
        weaponData[34].fireRate = 0;
        weaponData[35].fireRate = 6;
        weaponData[36].fireRate = 6;
        weaponData[37].fireRate = 5;
        weaponData[38].fireRate = 5;
        weaponData[39].fireRate = 6;
        weaponData[40].fireRate = 6;
        weaponData[41].fireRate = 3;
        weaponData[42].fireRate = 2;

        //기동성
        weaponData[0].mobility = 6;
        // Mobility is 6 for weapons 0-2 and 0 for weapons 21, 24, 36-38 and 41.
        weaponData[1].mobility = 6;
        weaponData[2].mobility = 6;
        weaponData[3].mobility = 5;
        weaponData[4].mobility = 4;
        weaponData[5].mobility = 4;
        weaponData[6].mobility = 3;
        weaponData[7].mobility = 3;
        weaponData[8].mobility = 2;
        weaponData[9].mobility = 5;
        weaponData[10].mobility = 3;
        weaponData[11].mobility = 4;
        weaponData[12].mobility = 4;
        weaponData[13].mobility = 3;
        weaponData[14].mobility = 2;
        weaponData[15].mobility = 2;
        weaponData[16].mobility = 3;
        weaponData[17].mobility = 3;
        weaponData[18].mobility = 4;
        weaponData[19].mobility = 1;
        weaponData[20].mobility = 1;
        weaponData[21].mobility = 0;
        weaponData[22].mobility = 2;
        weaponData[23].mobility = 1;
        weaponData[24].mobility = 0;
        weaponData[25].mobility = 3;
        weaponData[26].mobility = 2;
        weaponData[27].mobility = 3;
        weaponData[28].mobility = 3;
        weaponData[29].mobility = 2;
        weaponData[30].mobility = 3;
        weaponData[31].mobility = 3;
        weaponData[32].mobility = 4;
        weaponData[33].mobility = 4;
        weaponData[34].mobility = 3;
        weaponData[35].mobility = 4;
        weaponData[36].mobility = 0;
        weaponData[37].mobility = 0;
        weaponData[38].mobility = 0;
        weaponData[39].mobility = 1;
        weaponData[40].mobility = 1;
        weaponData[41].mobility = 0;
        weaponData[42].mobility = 2;

        //특징
        weaponData[0].feature = new int[] { -1 };
        // The 14 weapons without ids get the single entry -1. Every array is a new allocation, so
        // no two weapons share one.
        weaponData[1].feature = new int[] { -1 };
        weaponData[2].feature = new int[] { 0, 1 };
        weaponData[3].feature = new int[] { -1 };
        weaponData[4].feature = new int[] { 2, 22 };
        weaponData[5].feature = new int[] { 22 };
        weaponData[6].feature = new int[] { -1 };
        weaponData[7].feature = new int[] { -1 };
        weaponData[8].feature = new int[] { -1 };
        weaponData[9].feature = new int[] { 3 };
        weaponData[10].feature = new int[] { 4 };
        weaponData[11].feature = new int[] { -1 };
        weaponData[12].feature = new int[] { -1 };
        weaponData[13].feature = new int[] { -1 };
        weaponData[14].feature = new int[] { -1 };
        weaponData[15].feature = new int[] { 5, 6 };
        weaponData[16].feature = new int[] { -1 };
        weaponData[17].feature = new int[] { 6, 22 };
        weaponData[18].feature = new int[] { 6 };
        weaponData[19].feature = new int[] { 7, 8, 22 };
        weaponData[20].feature = new int[] { 7, 8, 22 };
        weaponData[21].feature = new int[] { 7, 22, 23 };
        weaponData[22].feature = new int[] { 7 };
        weaponData[23].feature = new int[] { 7, 9, 23 };
        weaponData[24].feature = new int[] { 7, 8, 22 };
        weaponData[25].feature = new int[] { 10 };
        weaponData[26].feature = new int[] { 10, 11 };
        weaponData[27].feature = new int[] { -1 };
        weaponData[28].feature = new int[] { 12 };
        weaponData[29].feature = new int[] { 12, 24 };
        weaponData[30].feature = new int[] { 12, 13 };
        weaponData[31].feature = new int[] { 14 };
        weaponData[32].feature = new int[] { 15 };
        weaponData[33].feature = new int[] { 16, 17 };
        weaponData[34].feature = new int[] { 25 };
        weaponData[35].feature = new int[] { 18, 19, 20 };
        weaponData[36].feature = new int[] { -1 };
        weaponData[37].feature = new int[] { -1 };
        weaponData[38].feature = new int[] { 22 };
        weaponData[39].feature = new int[] { 18 };
        weaponData[40].feature = new int[] { 18 };
        weaponData[41].feature = new int[] { 21, 16 };
        weaponData[42].feature = new int[] { 20 };
    }
}
