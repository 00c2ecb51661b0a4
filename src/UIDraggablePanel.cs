using UnityEngine;

/// <summary>
/// OBSOLETE: Please use UIScrollView and UIDragScrollView instead.
/// </summary>

public class UIDraggablePanel : UIScrollView { }
