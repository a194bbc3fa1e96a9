using UnityEngine;

/// <summary>
/// A plain node of a view (an effect, a group, a marker) that a panel reaches by name: BasePanel
/// wires each public UIObject field to the child of the same name that carries this component.
/// </summary>
public class UIObject : MonoBehaviour
{
}
