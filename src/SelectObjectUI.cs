/*
 * Cycles a selection through paired text and sprite lists, showing the current entry in a label
 * and an image, and shows or hides the frame selection panel. Start displays the entry at
 * currentType. The left and right buttons validate the lists, step the index with wraparound, then
 * refresh both displays. tempKey toggles the panel on the frame it is pressed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SelectObjectUI : MonoBehaviour
{
    #region Inspector

    [SerializeField] private GameObject frameSelectUI;
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private Image image;

    #endregion
    #region Variable

    [Header("TestCode")]
    [SerializeField] private KeyCode tempKey;
    /// <summary>
    /// textList and frameImage are paired by index, but wraparound uses only textList.Count, so
    /// frameImage needs at least as many entries.
    /// </summary>
    public List<string> textList;
    public Sprite[] frameImage;
    public int currentType;

    #endregion
    #region Lifecycle

    private void Start()
    {
        // Start does no validation, so an empty list or an out-of-range currentType throws on the
        // first index.
        Refresh();
    }

    private void Update()
    {
        if (Input.GetKeyDown(tempKey))
            OnOffUI();
    }

    #endregion
    #region UI Management

    public void OnOffUI()
    {
        frameSelectUI.SetActive(!frameSelectUI.activeSelf);
    }

    public void TurnOnUI()
    {
        frameSelectUI.SetActive(true);
    }

    public void TurnOffUI()
    {
        frameSelectUI.SetActive(false);
    }

    #endregion
    #region Select Button

    private void Refresh()
    {
        InputText();
        InputImage();
    }

    public void LeftBtn()
    {
        // Runs before the step, so an empty list throws here rather than at the index.
        ExceptionSystem();

        // Example with 3 entries: 0 becomes -1, which wraps to 2.
        currentType--;

        if (currentType < 0)
            currentType = textList.Count - 1;

        InputText();
        InputImage();
    }

    public void RightBtn()
    {
        ExceptionSystem();

        currentType++;

        // Example with 3 entries: 2 becomes 3, which wraps to 0.
        if (currentType >= textList.Count)
            currentType = 0;

        InputText();
        InputImage();
    }

    #endregion
    #region Detail

    private void InputText()
    {
        text.text = textList[currentType];
    }

    private void InputImage()
    {
        image.sprite = frameImage[currentType];
    }

    private void ExceptionSystem()
    {
        if (textList.Count <= 0)
            throw new System.Exception("값에 텍스트가 존재하지 않음");

        if (frameImage.Length <= 0)
            throw new System.Exception("값에 이미지가 존재하지 않음");

        if (currentType < 0)
            throw new System.Exception("올바르지 않은 currentType");
    }

    #endregion
}
