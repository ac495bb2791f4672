using UnityEngine;

#region Delegates

/// <summary>
/// General delegate type for control events that do not 
/// pass an argument type along with the event
/// </summary>
[dfEventCategory("General")]
public delegate void ControlCallbackHandler(dfControl control);

/// <summary>
/// Describes the delegate type for the ChildControlAdded and
/// ChildControlRemove events
/// </summary>
[dfEventCategory("Child Controls")]
public delegate void ChildControlEventHandler(dfControl container, dfControl child);

/// <summary>
/// Describes the delegate type for drag and drop events
/// </summary>
[dfEventCategory("Drag and Drop")]
public delegate void DragEventHandler(dfControl control, dfDragEventArgs dragEvent);

/// <summary>
/// Describes the delegate type for multi-touch events
/// </summary>
[dfEventCategory("Mouse Input")]
public delegate void ControlMultiTouchEventHandler(dfControl control, dfTouchEventArgs touchData);

/// <summary>
/// Handler for focus events. It receives the control and its focus event arguments.
/// </summary>
[dfEventCategory("Focus")]
public delegate void FocusEventHandler(dfControl control, dfFocusEventArgs args);

/// <summary>
/// Takes an A* path and the current position, and returns an array of positions.
/// </summary>
public delegate Vector3[] GetNextTargetDelegate(Pathfinding.Path p, Vector3 currentPosition);

#endregion
