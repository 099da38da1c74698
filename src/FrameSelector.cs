/*
 * An interactable station where the player picks a starting frame, which sets stats and a starting
 * loadout. Interact stops the player, passes false to AllEquipmentEnabled, places the player on
 * the station, marks which frames are available from per-slot saved data and opens the start UI.
 * The UI then calls EndSelect, which applies the chosen slot through SetFrame, or CancelSelect.
 * SetFrame swaps the animator, equips the frame in the inventory page and runs the previous
 * frame's cleanup. It then sets stats and grants items, registering cleanup for them in
 * deactiveAction. isInteractOn blocks a second Interact until one of the two end calls.
 */
using System;
using UnityEngine;

public class FrameSelector : MonoBehaviour, IInteractable
{
    /// <summary>
    /// The bounds of this collider decide where the player is placed during selection.
    /// </summary>
    [SerializeField] private Collider2D col2D;

    // 스타트 화면 UI
    [SerializeField] private StartFrame startFrameUI;
    [Header("Audio")]
    [SerializeField] private AudioController audioController;
    [SerializeField] private AudioController selectAudio;     
    [Header("Sprite")]
    [SerializeField] private SpriteRenderer[] spriteRenderers;

    private Player player;
    private Animator animator;
    private Rigidbody2D rig2D;
    private Collider2D playerCol2D;
    
    /// <summary>
    /// The frame currently applied; it starts at 0, matching the FrameEquip(0) call in Awake.
    /// </summary>
    private int index;
    /// <summary>
    /// Cleanup that removes the items the last applied frame granted; it is invoked and cleared
    /// before another frame is applied.
    /// </summary>
    private Action deactiveAction;
    
    private bool isInteractOn = false; 
    
    #region Interactor Information

    public InteractorType GetInteractorType => InteractorType.Default;

    public int GetInteractorIndex => 0;
    
    public int GetWeaponGrade => 0;
    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;
    
    #endregion

    #region Unity Method
    
    private void Awake()
    {
        // Needs an object tagged Player that has a Player component; the animator is read from its
        // first child.
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        animator = player.transform.GetChild(0).GetComponent<Animator>();
        rig2D = player.gameObject.GetComponent<Rigidbody2D>();
        playerCol2D = player.gameObject.GetComponent<Collider2D>();
        // Only the inventory page is set to frame 0 here; FrameType_One's stats are applied only
        // through SetFrame.
        SingletonBehaviour<EquipmentManager>.Instance.GetInventoryFramePage.FrameEquip(0);
    }
    
    #endregion

    #region IInteractable
    
    /// <summary>
    /// Returns false while a selection is open, so a repeated interaction neither replays audio nor
    /// resets the UI.
    /// </summary>
    public bool Interact()
    {
        if (isInteractOn)
            return false;

        audioController.PlayAudio(true);
        isInteractOn = true;
        SingletonBehaviour<EquipmentManager>.Instance.Ability.AllEquipmentEnabled(false);

        // 플레이어 멈추고 프레임 선택기 위로 이동
        rig2D.velocity = Vector2.zero;
        // Places the player's center half its height plus 0.03 above the station's center; with
        // center (2, 1) and extents.y 0.5 the target is (2, 1.53).
        rig2D.MovePosition(new Vector2(col2D.bounds.center.x, col2D.bounds.center.y + 0.03F + playerCol2D.bounds.extents.y));
        
        // 선택 가능한 프레임 활성화
        SetActiveFrame();
        
        // 시작 화면 UI 설정 : On, 버튼 인덱스 초기화 및 포커싱
        startFrameUI.OnOffUI(true);

        return true;
    }

    #endregion

    #region Select Control

    // 선택 후
    public void EndSelect()
    {
        isInteractOn = false;
        // Applies whichever slot the UI has focused when the selection ends.
        SetFrame(startFrameUI.currentSlotNum);
    }
    
    // 선택 취소
    public void CancelSelect()
    {
        // Only closes the selection; the applied frame and its stats stay as they were.
        isInteractOn = false;
    }

    // 선택 가능한 프레임 확인
    private void SetActiveFrame()
    {
        // For each UI slot i, passes the result of loading the frame file for slot i as that
        // slot's availability.
        for (int i = 0; i < startFrameUI.GetItemLength; ++i)
        {
            startFrameUI.AvailableEquipment(i, SingletonBehaviour<GameManager>.Instance.LoadFrameXMLFile(i));
        }
    }
    
    // 프레임 선택
    private void SetFrame(int _index)
    {
        // Picking the frame already applied returns early, with no sound and no stat or health
        // reset.
        if (index == _index)
            return;
        
        // Stopping first makes the select sound restart from the beginning.
        selectAudio.StopAudio();
        selectAudio.PlayAudio(false);
        
        player.SetRuntimeAnimator(_index);
        SingletonBehaviour<EquipmentManager>.Instance.GetInventoryFramePage.FrameEquip(_index);
        // The old frame's items are removed before the new frame creates its own, and the delegate
        // is cleared so it cannot run twice.
        deactiveAction?.Invoke();
        deactiveAction = null;
        index = _index;
        // An index outside 0–5 still changes the animator, inventory frame and index, but sets no
        // stats and grants no items.
        switch (_index)
        {
            case 0:
                FrameType_One();
                break;
            case 1:
                FrameType_Two();
                break;
            case 2:
                FrameType_Three();
                break;
            case 3:
                FrameType_Four();
                break;
            case 4:
                FrameType_Five();
                break;
            case 5:
                FrameType_Six();
                break;
        }
    }

    #endregion

    #region Frame Select

    private void FrameType_One()
    {
        player.defaultHealth = 100F;
        player.resistance = 0.2F;
        player.defense = 0F;
        
        player.damage = 0.8F;
        
        player.moveSpeed = 1.55F;
        player.upwardCount = 1;
        
        // Health is filled to MaxHealth after the new base values are set, and both bars are then
        // refreshed with the same values.
        player.SetPlayerHealth(player.MaxHealth);
        player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
        player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
    }
    private void FrameType_Two()
    {
        player.defaultHealth = 120F;
        player.resistance = 0.225F;
        player.defense = 0F;
        
        player.damage = 1F;
        
        player.moveSpeed = 1.65F;
        player.upwardCount = 1;
        
        player.SetPlayerHealth(player.MaxHealth);
        player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
        player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
        
        // 빗자루 무기 장착
        SingletonBehaviour<DropTableManager>.Instance.InstantiateItemObject(50, null, Vector3.zero).GetComponent<IInteractable>().Interact();
        
        // Cleanup skips all work if the drop table manager is gone; otherwise it removes the full
        // count of item 50 if it is in itemDic.
        deactiveAction += delegate
        {
            if (SingletonBehaviour<DropTableManager>.Instance == null)
                return;
            
            if (SingletonBehaviour<DropTableManager>.Instance.itemDic.TryGetValue(50, out ItemObject itemObject))
            {
                itemObject.RemoveCount(itemObject.m_count);
            }
        };
    }
    private void FrameType_Three()
    {
        player.defaultHealth = 75F;
        player.resistance = 0.1F;
        player.defense = 0F;
        
        player.damage = 0.7F;
        
        player.moveSpeed = 1.7F;
        player.upwardCount = 3;
        
        player.SetPlayerHealth(player.MaxHealth);
        player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
        player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
        
        // 플라즈마 건 무기 장착
        SingletonBehaviour<DropTableManager>.Instance.InstantiateItemObject(28, null, Vector3.zero).GetComponent<IInteractable>().Interact();
        deactiveAction += delegate
        {
            if (SingletonBehaviour<DropTableManager>.Instance == null)
                return;
            
            if (SingletonBehaviour<DropTableManager>.Instance.itemDic.TryGetValue(28, out ItemObject itemObject))
            {
                itemObject.RemoveCount(itemObject.m_count);
            }
        };
    }
    private void FrameType_Four()
    {
        player.defaultHealth = 80F;
        player.resistance = 0.15F;
        player.defense = 0F;
        
        player.damage = 0.7F;
        
        player.moveSpeed = 2.25F;
        player.upwardCount = 1;
        
        player.SetPlayerHealth(player.MaxHealth);
        player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
        player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
        
        // 기본 무기 장착
        int[] weaponIndex = { 0, 5, 10, 15, 22 };
        // Random.Range with int bounds excludes the maximum, so it picks one of the five ids; the
        // cleanup captures randomIndex and removes that same item.
        int randomIndex = weaponIndex[UnityEngine.Random.Range(0, weaponIndex.Length)];
        
        SingletonBehaviour<DropTableManager>.Instance.InstantiateItemObject(randomIndex, null, Vector3.zero).GetComponent<IInteractable>().Interact();
        deactiveAction += delegate
        {
            if (SingletonBehaviour<DropTableManager>.Instance == null)
                return;
            
            if (SingletonBehaviour<DropTableManager>.Instance.itemDic.TryGetValue(randomIndex, out ItemObject itemObject))
            {
                itemObject.RemoveCount(itemObject.m_count);
            }
        };
    }
    /// <summary>
    /// This frame grants no items, so it registers no cleanup and deactiveAction stays null.
    /// </summary>
    private void FrameType_Five()
    {
        player.defaultHealth = 150F;
        player.resistance = 0.3F;
        player.defense = 2F;
        
        player.damage = 0.625F;
        
        player.moveSpeed = 1.2F;
        player.upwardCount = 1;
        
        player.SetPlayerHealth(player.MaxHealth);
        player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
        player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
    }
    private void FrameType_Six()
    {
        player.defaultHealth = 60F;
        player.resistance = 0.1F;
        player.defense = 0F;
        
        player.damage = 0.7F;
        
        player.moveSpeed = 1.55F;
        player.upwardCount = 1;
        
        player.SetPlayerHealth(player.MaxHealth);
        player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
        player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
        
        // 기본 무기, 은 추밤, 은 팔찌 장착
        GameObject gun = SingletonBehaviour<DropTableManager>.Instance.InstantiateItemObject(42, null, Vector3.zero);
        // All three items are created before any is interacted with.
        GameObject dagger = SingletonBehaviour<DropTableManager>.Instance.InstantiateItemObject(45, null, Vector3.zero);
        GameObject bracelet = SingletonBehaviour<DropTableManager>.Instance.InstantiateItemObject(46, null, Vector3.zero);
        
        gun.GetComponent<IInteractable>().Interact();
        dagger.GetComponent<IInteractable>().Interact();
        bracelet.GetComponent<IInteractable>().Interact();

        // One delegate removes all three items, each looked up separately so a missing id does not
        // stop the others.
        deactiveAction += delegate
        {
            if (SingletonBehaviour<DropTableManager>.Instance == null)
                return;
            
            if (SingletonBehaviour<DropTableManager>.Instance.itemDic.TryGetValue(42, out ItemObject itemObject1))
            {
                itemObject1.RemoveCount(itemObject1.m_count);
            }
            
            if (SingletonBehaviour<DropTableManager>.Instance.itemDic.TryGetValue(45, out ItemObject itemObject2))
            {
                itemObject2.RemoveCount(itemObject2.m_count);
            }
            
            if (SingletonBehaviour<DropTableManager>.Instance.itemDic.TryGetValue(46, out ItemObject itemObject3))
            {
                itemObject3.RemoveCount(itemObject3.m_count);
            }
        };
    }
    
    #endregion
}
