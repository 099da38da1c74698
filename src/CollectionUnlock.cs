/*
 * Builds the collection screen's slot state from the scene hierarchy when the object awakes. It
 * walks six serialized panel transforms, stores one display object per slot in per-category
 * arrays, and tags each slot's CollectionSlot with a type and an index. It then blacks out every
 * slot image and points its label at a shared placeholder entry. Next it asks the GameManager
 * singleton which entries are unlocked, and for those it restores the white color, sets a
 * per-category localized name and sets the slot's unlock flag. AllBrightSlot, called from outside,
 * asks the same manager which entries are confirmed and plays each matching slot's animation;
 * every step reads the arrays filled by the first pass, so that pass must run first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

/// <summary>
/// The class assumes a fixed hierarchy under each panel. Category n is panel child n, its slots are
/// the children of that category's child(0).child(0), and every slot carries a CollectionSlot. Each
/// slot's child 0 is the display object kept in the arrays; that object's child 0 holds the Image
/// that is recolored, and its child 1's child 0 holds the LocalizeStringEvent whose table and entry
/// are rewritten. A missing level throws when Awake runs.
/// </summary>
public class CollectionUnlock : MonoBehaviour {
    [Header("ParentObject")]
    [SerializeField] Transform imagePanel_Equipment;
    [SerializeField] Transform imagePanel_Weapon;
    [SerializeField] Transform imagePanel_Item;
    [SerializeField] Transform imagePanel_Character;
    [SerializeField] Transform imagePanel_Monster;
    [SerializeField] Transform imagePanel_Documents;

    [Header("MainObject")]
    GameObject[] equipment_Frame;
    GameObject[] equipment_Symbol;
    GameObject[] equipment_Shield;
    GameObject[] equipment_Dash;
    GameObject[] equipment_Jump;

    /// <summary>
    /// Weapon slots from all seven weapon categories merged into one array in a fixed order, so a
    /// weapon's array position, its slot index, its unlock and confirm queries and its name key are
    /// the same number.
    /// </summary>
    GameObject[] weapon;

    GameObject[] item_Common;
    GameObject[] item_Thesis;

    GameObject[] character;

    GameObject[] monster_Common;
    GameObject[] monster_Boss;

    /// <summary>
    /// Slots from the three document categories concatenated into one array and numbered
    /// continuously across them.
    /// </summary>
    GameObject[] documents;

    /// <summary>
    /// Order matters: the arrays must exist before the lock and unlock passes index them. Locking
    /// everything first means any entry the manager does not report as unlocked keeps the black
    /// image and the placeholder label.
    /// </summary>
    void Awake() {
        InputGameObjectData();
        LockAllCollections();
        UnlockAllCollections();
    }

    #region InputGameObjectData
    /// <summary>
    /// Every helper sizes its arrays from live child counts, so the number of slot objects in the
    /// scene decides how many entries are locked, queried and unlocked.
    /// </summary>
    void InputGameObjectData() {
        InputGameObjectData_Equipment();
        InputGameObjectData_Weapon();

        InputGameObjectData_Item();

        InputGameObjectData_Character();

        InputGameObjectData_Monster();

        InputGameObjectData_Documents();
    }

    void InputGameObjectData_Equipment() {
        // Each array length equals the child count of that category's slot container; an empty
        // container gives a zero-length array, and the later passes then skip that category.
        equipment_Frame = new GameObject[imagePanel_Equipment.GetChild(0).GetChild(0).GetChild(0).childCount];
        equipment_Symbol = new GameObject[imagePanel_Equipment.GetChild(1).GetChild(0).GetChild(0).childCount];
        equipment_Shield = new GameObject[imagePanel_Equipment.GetChild(2).GetChild(0).GetChild(0).childCount];
        equipment_Dash = new GameObject[imagePanel_Equipment.GetChild(3).GetChild(0).GetChild(0).childCount];
        equipment_Jump = new GameObject[imagePanel_Equipment.GetChild(4).GetChild(0).GetChild(0).childCount];

        for (int i = 0; i < imagePanel_Equipment.GetChild(0).GetChild(0).GetChild(0).childCount; i++) {
            // The array keeps the slot's first child, while the CollectionSlot sits on the slot
            // itself and is reached through transform.parent.
            equipment_Frame[i] = imagePanel_Equipment.GetChild(0).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            equipment_Frame[i].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Frame;
            equipment_Frame[i].transform.parent.GetComponent<CollectionSlot>().index = i;
        }
        for (int i = 0; i < imagePanel_Equipment.GetChild(1).GetChild(0).GetChild(0).childCount; i++) {
            equipment_Symbol[i] = imagePanel_Equipment.GetChild(1).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            equipment_Symbol[i].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Skill;
            equipment_Symbol[i].transform.parent.GetComponent<CollectionSlot>().index = i;
        }
        for (int i = 0; i < imagePanel_Equipment.GetChild(2).GetChild(0).GetChild(0).childCount; i++) {
            equipment_Shield[i] = imagePanel_Equipment.GetChild(2).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            equipment_Shield[i].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Shield;
            // Shield slots are numbered from 1: array position 0 gets slot index 1, matching the i
            // + 1 used for the Shield unlock query, confirm query and name key. The array position
            // itself stays 0-based.
            equipment_Shield[i].transform.parent.GetComponent<CollectionSlot>().index = i + 1;
        }
        for (int i = 0; i < imagePanel_Equipment.GetChild(3).GetChild(0).GetChild(0).childCount; i++) {
            equipment_Dash[i] = imagePanel_Equipment.GetChild(3).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            equipment_Dash[i].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Dash;
            // Dash uses the same numbering as Shield: slot index and queries are the array
            // position plus one.
            equipment_Dash[i].transform.parent.GetComponent<CollectionSlot>().index = i + 1;
        }
        for (int i = 0; i < imagePanel_Equipment.GetChild(4).GetChild(0).GetChild(0).childCount; i++) {
            equipment_Jump[i] = imagePanel_Equipment.GetChild(4).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            equipment_Jump[i].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Upward;
            // Jump keeps 0-based slot indices, unlike Shield and Dash.
            equipment_Jump[i].transform.parent.GetComponent<CollectionSlot>().index = i;
        }
    }

    void InputGameObjectData_Weapon() {
        // The array is sized as the sum of all seven category counts, but several loops below read
        // fixed ranges. Category 4 must therefore hold at least three slots, and category 3
        // exactly seven, because only its slots 0 to 6 are read; only then is every array entry
        // filled.
        int totalChildCount = 0;
        totalChildCount += imagePanel_Weapon.GetChild(0).GetChild(0).GetChild(0).childCount;
        totalChildCount += imagePanel_Weapon.GetChild(1).GetChild(0).GetChild(0).childCount;
        totalChildCount += imagePanel_Weapon.GetChild(2).GetChild(0).GetChild(0).childCount;
        totalChildCount += imagePanel_Weapon.GetChild(3).GetChild(0).GetChild(0).childCount;
        totalChildCount += imagePanel_Weapon.GetChild(4).GetChild(0).GetChild(0).childCount;
        totalChildCount += imagePanel_Weapon.GetChild(5).GetChild(0).GetChild(0).childCount;
        totalChildCount += imagePanel_Weapon.GetChild(6).GetChild(0).GetChild(0).childCount;
        weapon = new GameObject[totalChildCount];

        // weaponIndex runs across all categories and becomes both the array position and the
        // CollectionSlot index. Example with categories 1, 4, 2 and 3 holding 2, 5, 3 and 7 slots:
        // positions 0-1 come from category 1, 2-4 from category 4 slots 0-2, 5 from category 2
        // slot 0, 6-7 from category 4 slots 3-4, and 8-13 from category 3 slots 0-5. Categories 5
        // and 6 follow, then category 2 slots 1-2, then category 0, and category 3 slot 6 comes
        // last.
        int weaponIndex = 0;

        // Category 1 is read first, so its slots take positions 0 upward.
        for (int i = 0; i < imagePanel_Weapon.GetChild(1).GetChild(0).GetChild(0).childCount; i++) {
            weapon[weaponIndex] = imagePanel_Weapon.GetChild(1).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Weapon;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().index = weaponIndex;
            weaponIndex++;
        }

        // Only the first three slots of category 4 are read here; the rest of that category
        // follows after category 2's first slot.
        for (int i = 0; i <= 2; i++) {
            weapon[weaponIndex] = imagePanel_Weapon.GetChild(4).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Weapon;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().index = weaponIndex;
            weaponIndex++;
        }

        // A single slot, category 2's first entry, is placed between the two parts of category 4;
        // that category's remaining slots are read later, starting at slot 1.
        weapon[weaponIndex] = imagePanel_Weapon.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
        weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Weapon;
        weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().index = weaponIndex;
        weaponIndex++;

        // Resumes category 4 at slot 3, after the three slots taken above.
        for (int i = 3; i < imagePanel_Weapon.GetChild(4).GetChild(0).GetChild(0).childCount; i++) {
            weapon[weaponIndex] = imagePanel_Weapon.GetChild(4).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Weapon;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().index = weaponIndex;
            weaponIndex++;
        }

        // Reads only slots 0 to 5 of category 3; its slot 6 becomes the final weapon entry.
        for (int i = 0; i <= 5; i++) {
            weapon[weaponIndex] = imagePanel_Weapon.GetChild(3).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Weapon;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().index = weaponIndex;
            weaponIndex++;
        }

        for (int i = 0; i < imagePanel_Weapon.GetChild(5).GetChild(0).GetChild(0).childCount; i++) {
            weapon[weaponIndex] = imagePanel_Weapon.GetChild(5).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Weapon;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().index = weaponIndex;
            weaponIndex++;
        }

        for (int i = 0; i < imagePanel_Weapon.GetChild(6).GetChild(0).GetChild(0).childCount; i++) {
            weapon[weaponIndex] = imagePanel_Weapon.GetChild(6).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Weapon;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().index = weaponIndex;
            weaponIndex++;
        }

        // Starts at 1 because category 2's slot 0 was already placed earlier.
        for (int i = 1; i < imagePanel_Weapon.GetChild(2).GetChild(0).GetChild(0).childCount; i++) {
            weapon[weaponIndex] = imagePanel_Weapon.GetChild(2).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Weapon;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().index = weaponIndex;
            weaponIndex++;
        }

        // Category 0 is read near the end even though it comes first in the hierarchy, so its
        // weapons get high positions.
        for (int i = 0; i < imagePanel_Weapon.GetChild(0).GetChild(0).GetChild(0).childCount; i++) {
            weapon[weaponIndex] = imagePanel_Weapon.GetChild(0).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Weapon;
            weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().index = weaponIndex;
            weaponIndex++;
        }

        // There is no increment after this write; it fills the last array position when the
        // category counts meet the rule stated at the top of this method.
        weapon[weaponIndex] = imagePanel_Weapon.GetChild(3).GetChild(0).GetChild(0).GetChild(6).GetChild(0).gameObject;
        weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Weapon;
        weapon[weaponIndex].transform.parent.GetComponent<CollectionSlot>().index = weaponIndex;
    }

    void InputGameObjectData_Item() {
        // Two item categories get separate arrays, each numbered from 0.
        item_Common = new GameObject[imagePanel_Item.GetChild(0).GetChild(0).GetChild(0).childCount];
        item_Thesis = new GameObject[imagePanel_Item.GetChild(1).GetChild(0).GetChild(0).childCount];

        for (int i = 0; i < imagePanel_Item.GetChild(0).GetChild(0).GetChild(0).childCount; i++) {
            item_Common[i] = imagePanel_Item.GetChild(0).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            item_Common[i].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Item;
            item_Common[i].transform.parent.GetComponent<CollectionSlot>().index = i;
        }
        for (int i = 0; i < imagePanel_Item.GetChild(1).GetChild(0).GetChild(0).childCount; i++) {
            item_Thesis[i] = imagePanel_Item.GetChild(1).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            // The second item category is tagged Status and is queried with Collection.Status in
            // the unlock and bright passes.
            item_Thesis[i].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Status;
            item_Thesis[i].transform.parent.GetComponent<CollectionSlot>().index = i;
        }
    }

    void InputGameObjectData_Character() {
        character = new GameObject[imagePanel_Character.GetChild(0).GetChild(0).GetChild(0).childCount];
        for (int i = 0; i < imagePanel_Character.GetChild(0).GetChild(0).GetChild(0).childCount; i++) {
            character[i] = imagePanel_Character.GetChild(0).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            // Character slots are tagged Npc and queried with Collection.NPC.
            character[i].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Npc;
            character[i].transform.parent.GetComponent<CollectionSlot>().index = i;
        }
    }

    void InputGameObjectData_Monster() {
        monster_Common = new GameObject[imagePanel_Monster.GetChild(0).GetChild(0).GetChild(0).childCount];
        // Bosses get their own 0-based numbering, separate from common monsters.
        monster_Boss = new GameObject[imagePanel_Monster.GetChild(1).GetChild(0).GetChild(0).childCount];

        for (int i = 0; i < imagePanel_Monster.GetChild(0).GetChild(0).GetChild(0).childCount; i++) {
            monster_Common[i] = imagePanel_Monster.GetChild(0).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            monster_Common[i].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Monster;
            monster_Common[i].transform.parent.GetComponent<CollectionSlot>().index = i;
        }
        for (int i = 0; i < imagePanel_Monster.GetChild(1).GetChild(0).GetChild(0).childCount; i++) {
            monster_Boss[i] = imagePanel_Monster.GetChild(1).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            monster_Boss[i].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Boss;
            monster_Boss[i].transform.parent.GetComponent<CollectionSlot>().index = i;
        }
    }

    void InputGameObjectData_Documents() {
        int totalChildCount = 0;
        totalChildCount += imagePanel_Documents.GetChild(0).GetChild(0).GetChild(0).childCount;
        totalChildCount += imagePanel_Documents.GetChild(1).GetChild(0).GetChild(0).childCount;
        totalChildCount += imagePanel_Documents.GetChild(2).GetChild(0).GetChild(0).childCount;
        // The three document category counts are summed so one array can hold all of them.
        documents = new GameObject[totalChildCount];

        // arrayIndex continues across the three loops, so all documents share one numbering. With
        // categories of 4, 3 and 2 slots, category 1 slot 0 gets index 4 and category 2 slot 1
        // gets index 8. That index is used for Collection.Record queries and as the DocumentsName
        // entry key.
        int arrayIndex = 0;
        for (int i = 0; i < imagePanel_Documents.GetChild(0).GetChild(0).GetChild(0).childCount; i++) {
            documents[arrayIndex] = imagePanel_Documents.GetChild(0).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            // All three document categories use the same Record slot type.
            documents[arrayIndex].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Record;
            documents[arrayIndex].transform.parent.GetComponent<CollectionSlot>().index = arrayIndex;
            arrayIndex++;
        }
        for (int i = 0; i < imagePanel_Documents.GetChild(1).GetChild(0).GetChild(0).childCount; i++) {
            documents[arrayIndex] = imagePanel_Documents.GetChild(1).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            documents[arrayIndex].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Record;
            documents[arrayIndex].transform.parent.GetComponent<CollectionSlot>().index = arrayIndex;
            arrayIndex++;
        }
        for (int i = 0; i < imagePanel_Documents.GetChild(2).GetChild(0).GetChild(0).childCount; i++) {
            documents[arrayIndex] = imagePanel_Documents.GetChild(2).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject;
            documents[arrayIndex].transform.parent.GetComponent<CollectionSlot>().slotType = CollectionSlot.SlotType.Record;
            documents[arrayIndex].transform.parent.GetComponent<CollectionSlot>().index = arrayIndex;
            arrayIndex++;
        }
    }
    #endregion

    #region Lock
    /// <summary>
    /// Each Lock helper takes an array position and applies the same two visual changes; none of
    /// them touches the CollectionSlot unlock flag.
    /// </summary>
    void Lock_Frame(int _index) {
        LockImage(equipment_Frame[_index]);
        LockText(equipment_Frame[_index]);
    }

    void Lock_Symbol(int _index) {
        LockImage(equipment_Symbol[_index]);
        LockText(equipment_Symbol[_index]);
    }

    void Lock_Shield(int _index) {
        LockImage(equipment_Shield[_index]);
        LockText(equipment_Shield[_index]);
    }

    void Lock_Dash(int _index) {
        LockImage(equipment_Dash[_index]);
        LockText(equipment_Dash[_index]);
    }

    void Lock_Jump(int _index) {
        LockImage(equipment_Jump[_index]);
        LockText(equipment_Jump[_index]);
    }

    void Lock_Weapon(int _index) {
        LockImage(weapon[_index]);
        LockText(weapon[_index]);
    }

    void Lock_Item_Common(int _index) {
        LockImage(item_Common[_index]);
        LockText(item_Common[_index]);
    }

    void Lock_Item_Thesis(int _index) {
        LockImage(item_Thesis[_index]);
        LockText(item_Thesis[_index]);
    }

    void Lock_Character(int _index) {
        LockImage(character[_index]);
        LockText(character[_index]);
    }

    void Lock_Monster_Common(int _index) {
        LockImage(monster_Common[_index]);
        LockText(monster_Common[_index]);
    }

    void Lock_Monster_Boss(int _index) {
        LockImage(monster_Boss[_index]);
        LockText(monster_Boss[_index]);
    }

    void Lock_Documents(int _index) {
        LockImage(documents[_index]);
        LockText(documents[_index]);
    }

    /// <summary>
    /// The Image color multiplies the sprite, so black turns the artwork into a black silhouette
    /// while the sprite's own alpha is kept.
    /// </summary>
    void LockImage(GameObject _ob) {
        _ob.transform.GetChild(0).GetComponent<Image>().color = Color.black;
    }

    /// <summary>
    /// Every locked slot in every category shows this same entry from the Etc table.
    /// </summary>
    void LockText(GameObject _ob) {
        _ob.transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Etc";
        _ob.transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "Close";
    }
    #endregion

    /// <summary>
    /// Walks every array in full, so each slot starts with the locked look regardless of saved
    /// state; UnlockAllCollections then overwrites only the entries reported as unlocked.
    /// </summary>
    void LockAllCollections() {
        for (int i = 0; i < equipment_Frame.Length; i++) {
            Lock_Frame(i);
        }
        for (int i = 0; i < equipment_Symbol.Length; i++) {
            Lock_Symbol(i);
        }
        for (int i = 0; i < equipment_Shield.Length; i++) {
            Lock_Shield(i);
        }
        for (int i = 0; i < equipment_Dash.Length; i++) {
            Lock_Dash(i);
        }
        for (int i = 0; i < equipment_Jump.Length; i++) {
            Lock_Jump(i);
        }
        for (int i = 0; i < weapon.Length; i++) {
            Lock_Weapon(i);
        }
        for (int i = 0; i < item_Common.Length; i++) {
            Lock_Item_Common(i);
        }
        for (int i = 0; i < item_Thesis.Length; i++) {
            Lock_Item_Thesis(i);
        }
        for (int i = 0; i < character.Length; i++) {
            Lock_Character(i);
        }
        for (int i = 0; i < monster_Common.Length; i++) {
            Lock_Monster_Common(i);
        }
        for (int i = 0; i < monster_Boss.Length; i++) {
            Lock_Monster_Boss(i);
        }
        for (int i = 0; i < documents.Length; i++) {
            Lock_Documents(i);
        }
    }

    #region UnLock
    /// <summary>
    /// Each UnLock helper restores white, points the label at a category table using the position
    /// as a string entry key, and sets CollectionSlot.unlock. For example, the Frame slot at
    /// position 3 reads entry "3" of Frame_Title.
    /// </summary>
    void UnLock_Frame(int _index) {
        UnlockImage(equipment_Frame[_index]);

        equipment_Frame[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Frame_Title";
        equipment_Frame[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _index.ToString();

        equipment_Frame[_index].transform.parent.GetComponent<CollectionSlot>().unlock = true;
    }

    void UnLock_Symbol(int _index) {
        UnlockImage(equipment_Symbol[_index]);

        equipment_Symbol[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Inven_SkillName";
        equipment_Symbol[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _index.ToString();

        equipment_Symbol[_index].transform.parent.GetComponent<CollectionSlot>().unlock = true;
    }

    void UnLock_Shield(int _index) {
        UnlockImage(equipment_Shield[_index]);

        equipment_Shield[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Equipment_ShieldName";
        // The Shield name key is the position plus one: position 0 reads entry "1", matching the
        // slot index set in InputGameObjectData_Equipment.
        equipment_Shield[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = (_index + 1).ToString();

        equipment_Shield[_index].transform.parent.GetComponent<CollectionSlot>().unlock = true;
    }

    void UnLock_Dash(int _index) {
        UnlockImage(equipment_Dash[_index]);

        equipment_Dash[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Equipment_DashName";
        // Dash uses the same plus-one key: position 2 reads entry "3" of Equipment_DashName.
        equipment_Dash[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = (_index + 1).ToString();

        equipment_Dash[_index].transform.parent.GetComponent<CollectionSlot>().unlock = true;
    }

    void UnLock_Jump(int _index) {
        UnlockImage(equipment_Jump[_index]);

        equipment_Jump[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Equipment_JumpName";
        // Jump uses the position directly as its key.
        equipment_Jump[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _index.ToString();

        equipment_Jump[_index].transform.parent.GetComponent<CollectionSlot>().unlock = true;
    }

    void UnLock_Weapon(int _index) {
        UnlockImage(weapon[_index]);

        weapon[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Equipment_WeaponName";
        // The entry key is the merged weapon position, so keys follow the fill order in
        // InputGameObjectData_Weapon rather than the scene order.
        weapon[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _index.ToString();

        weapon[_index].transform.parent.GetComponent<CollectionSlot>().unlock = true;
    }

    void UnLock_Item_Common(int _index) {
        UnlockImage(item_Common[_index]);

        // Common items read their name from the position-keyed Equipment_Item table.
        item_Common[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Equipment_Item";
        item_Common[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _index.ToString();

        item_Common[_index].transform.parent.GetComponent<CollectionSlot>().unlock = true;
    }

    void UnLock_Item_Thesis(int _index) {
        UnlockImage(item_Thesis[_index]);
        // Thesis labels come from fixed entries of the Collections table chosen by position. A
        // position above 2 matches no case and keeps the Close label set by LockText, but still
        // gets the white image and the unlock flag.
        switch (_index) {
            case 0:
                item_Thesis[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Collections";
                item_Thesis[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "ThesisFirepowe";
                break;
            case 1:
                item_Thesis[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Collections";
                item_Thesis[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "ThesisMechanicalJoints";
                break;
            case 2:
                item_Thesis[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Collections";
                item_Thesis[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "ThesisDurability";
                break;
        }
        item_Thesis[_index].transform.parent.GetComponent<CollectionSlot>().unlock = true;
    }

    void UnLock_Character(int _index) {
        UnlockImage(character[_index]);
        // Only positions 0 and 1 have a named entry; any other position keeps the locked label
        // while still being marked unlocked.
        switch (_index) {
            case 0:
                character[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Collections";
                character[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "FMAI";
                break;
            case 1:
                character[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Collections";
                character[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "MerchantAI";
                break;
        }
        character[_index].transform.parent.GetComponent<CollectionSlot>().unlock = true;
    }

    void UnLock_Monster_Common(int _index) {
        UnlockImage(monster_Common[_index]);

        // Common monsters and bosses use separate tables, each keyed by its own 0-based position.
        monster_Common[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "MonsterName";
        monster_Common[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _index.ToString();

        monster_Common[_index].transform.parent.GetComponent<CollectionSlot>().unlock = true;
    }

    void UnLock_Monster_Boss(int _index) {
        UnlockImage(monster_Boss[_index]);

        monster_Boss[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "BossName";
        monster_Boss[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _index.ToString();

        monster_Boss[_index].transform.parent.GetComponent<CollectionSlot>().unlock = true;
    }

    void UnLock_Documents(int _index) {
        UnlockImage(documents[_index]);

        documents[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "DocumentsName";
        // The key is the continuous document index, so the DocumentsName table is numbered across
        // all three document categories.
        documents[_index].transform.GetChild(1).GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _index.ToString();

        documents[_index].transform.parent.GetComponent<CollectionSlot>().unlock = true;
    }

    void UnlockImage(GameObject _ob) {
        // White leaves the sprite's colors unchanged, since the Image color multiplies them.
        _ob.transform.GetChild(0).GetComponent<Image>().color = Color.white;
    }
    #endregion

    void UnlockAllCollections() {
        // Each query passes a Collection category and the same number InputGameObjectData stored
        // as that slot's index. The manager's numbering must therefore match the slot order set up
        // there.
        GameManager manager = SingletonBehaviour<GameManager>.Instance;

        for (int i = 0; i < equipment_Frame.Length; i++) {
            if (manager.GetUnlockCollectionXML(Collection.Frame, i)) {
                UnLock_Frame(i);
            }
        }
        for (int i = 0; i < equipment_Symbol.Length; i++) {
            if (manager.GetUnlockCollectionXML(Collection.Skill, i)) {
                UnLock_Symbol(i);
            }
        }
        for (int i = 0; i < equipment_Shield.Length; i++) {
            // The unlock query uses index + 1, like the Shield name key and the confirm query in
            // Bright_Shield.
            if (manager.GetUnlockCollectionXML(Collection.Shield, i + 1)) {
                UnLock_Shield(i);
            }
        }
        for (int i = 0; i < equipment_Dash.Length; i++) {
            // Dash follows the same pattern: index + 1 for the unlock query, the name key and the
            // Bright_Dash query.
            if (manager.GetUnlockCollectionXML(Collection.Dash, i + 1)) {
                UnLock_Dash(i);
            }
        }
        for (int i = 0; i < equipment_Jump.Length; i++) {
            if (manager.GetUnlockCollectionXML(Collection.Upward, i)) {
                UnLock_Jump(i);
            }
        }
        for (int i = 0; i < weapon.Length; i++) {
            // Weapon queries use the merged position, so the manager's weapon numbering has to
            // follow the fill order in InputGameObjectData_Weapon.
            if (manager.GetUnlockCollectionXML(Collection.Weapon, i)) {
                UnLock_Weapon(i);
            }
        }
        for (int i = 0; i < item_Common.Length; i++) {
            if (manager.GetUnlockCollectionXML(Collection.Item, i)) {
                UnLock_Item_Common(i);
            }
        }
        for (int i = 0; i < item_Thesis.Length; i++) {
            // The second item category is queried as Status, matching the slot type it was tagged
            // with.
            if (manager.GetUnlockCollectionXML(Collection.Status, i)) {
                UnLock_Item_Thesis(i);
            }
        }
        for (int i = 0; i < character.Length; i++) {
            if (manager.GetUnlockCollectionXML(Collection.NPC, i)) {
                UnLock_Character(i);
            }
        }
        for (int i = 0; i < monster_Common.Length; i++) {
            if (manager.GetUnlockCollectionXML(Collection.Monster, i)) {
                UnLock_Monster_Common(i);
            }
        }
        for (int i = 0; i < monster_Boss.Length; i++) {
            if (manager.GetUnlockCollectionXML(Collection.Boss, i)) {
                UnLock_Monster_Boss(i);
            }
        }
        for (int i = 0; i < documents.Length; i++) {
            // Documents are queried with their continuous index across all three document
            // categories.
            if (manager.GetUnlockCollectionXML(Collection.Record, i)) {
                UnLock_Documents(i);
            }
        }
    }

    #region Bright
    /// <summary>
    /// The Bright helpers query the confirm state rather than the unlock state and, on true, play
    /// the slot's CollectionSlot animation; they do not check whether the slot was unlocked.
    /// </summary>
    void Bright_Frame(int _index) {
        if (SingletonBehaviour<GameManager>.Instance.GetConfirmCollectionXML(Collection.Frame, _index)) {
            equipment_Frame[_index].transform.parent.GetComponent<CollectionSlot>().AnimPlay();
        }
    }

    void Bright_Symbol(int _index) {
        if (SingletonBehaviour<GameManager>.Instance.GetConfirmCollectionXML(Collection.Skill, _index)) {
            equipment_Symbol[_index].transform.parent.GetComponent<CollectionSlot>().AnimPlay();
        }
    }

    void Bright_Shield(int _index) {
        // The confirm query uses the position plus one, the same numbering as the Shield unlock
        // query.
        if (SingletonBehaviour<GameManager>.Instance.GetConfirmCollectionXML(Collection.Shield, _index + 1)) {
            equipment_Shield[_index].transform.parent.GetComponent<CollectionSlot>().AnimPlay();
        }
    }

    void Bright_Dash(int _index) {
        if (SingletonBehaviour<GameManager>.Instance.GetConfirmCollectionXML(Collection.Dash, _index + 1)) {
            equipment_Dash[_index].transform.parent.GetComponent<CollectionSlot>().AnimPlay();
        }
    }

    void Bright_Jump(int _index) {
        if (SingletonBehaviour<GameManager>.Instance.GetConfirmCollectionXML(Collection.Upward, _index)) {
            equipment_Jump[_index].transform.parent.GetComponent<CollectionSlot>().AnimPlay();
        }
    }

    void Bright_Weapon(int _index) {
        if (SingletonBehaviour<GameManager>.Instance.GetConfirmCollectionXML(Collection.Weapon, _index)) {
            weapon[_index].transform.parent.GetComponent<CollectionSlot>().AnimPlay();
        }
    }

    void Bright_Item_Common(int _index) {
        if (SingletonBehaviour<GameManager>.Instance.GetConfirmCollectionXML(Collection.Item, _index)) {
            item_Common[_index].transform.parent.GetComponent<CollectionSlot>().AnimPlay();
        }
    }

    void Bright_Item_Thesis(int _index) {
        if (SingletonBehaviour<GameManager>.Instance.GetConfirmCollectionXML(Collection.Status, _index)) {
            item_Thesis[_index].transform.parent.GetComponent<CollectionSlot>().AnimPlay();
        }
    }

    void Bright_Character(int _index) {
        if (SingletonBehaviour<GameManager>.Instance.GetConfirmCollectionXML(Collection.NPC, _index)) {
            character[_index].transform.parent.GetComponent<CollectionSlot>().AnimPlay();
        }
    }

    void Bright_Monster_Common(int _index) {
        if (SingletonBehaviour<GameManager>.Instance.GetConfirmCollectionXML(Collection.Monster, _index)) {
            monster_Common[_index].transform.parent.GetComponent<CollectionSlot>().AnimPlay();
        }
    }

    void Bright_Monster_Boss(int _index) {
        if (SingletonBehaviour<GameManager>.Instance.GetConfirmCollectionXML(Collection.Boss, _index)) {
            monster_Boss[_index].transform.parent.GetComponent<CollectionSlot>().AnimPlay();
        }
    }

    void Bright_Documents(int _index) {
        if (SingletonBehaviour<GameManager>.Instance.GetConfirmCollectionXML(Collection.Record, _index)) {
            documents[_index].transform.parent.GetComponent<CollectionSlot>().AnimPlay();
        }
    }
    #endregion

    /// <summary>
    /// Public entry point that depends on the arrays filled in Awake; calling it before this
    /// component has awoken throws on the null arrays. Each call queries the manager again and
    /// plays the animation for every confirmed entry, across all twelve arrays.
    /// </summary>
    public void AllBrightSlot() {
        for (int i = 0; i < equipment_Frame.Length; i++) {
            Bright_Frame(i);
        }
        for (int i = 0; i < equipment_Symbol.Length; i++) {
            Bright_Symbol(i);
        }
        for (int i = 0; i < equipment_Shield.Length; i++) {
            Bright_Shield(i);
        }
        for (int i = 0; i < equipment_Dash.Length; i++) {
            Bright_Dash(i);
        }
        for (int i = 0; i < equipment_Jump.Length; i++) {
            Bright_Jump(i);
        }
        for (int i = 0; i < weapon.Length; i++) {
            Bright_Weapon(i);
        }
        for (int i = 0; i < item_Common.Length; i++) {
            Bright_Item_Common(i);
        }
        for (int i = 0; i < item_Thesis.Length; i++) {
            Bright_Item_Thesis(i);
        }
        for (int i = 0; i < character.Length; i++) {
            Bright_Character(i);
        }
        for (int i = 0; i < monster_Common.Length; i++) {
            Bright_Monster_Common(i);
        }
        for (int i = 0; i < monster_Boss.Length; i++) {
            Bright_Monster_Boss(i);
        }
        for (int i = 0; i < documents.Length; i++) {
            Bright_Documents(i);
        }
    }
}
