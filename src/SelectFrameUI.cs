/*
 * Derives from SelectObjectUI without adding members, so it behaves exactly as that selector.
 */
using TMPro;
using UnityEngine;

public class SelectFrameUI : SelectObjectUI
{
}
