/*
 * Applies a serialized sorting layer name and order to every Renderer on the GameObject, in Awake
 * and whenever inspector values change, in edit mode too; each property setter stores its value
 * and pushes it to all renderers.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
public class SortingLayer : MonoBehaviour
{
    [SerializeField]
    private int orderInLayer;
    [SortingLayerAttribute, SerializeField]
    private string layerName = "Default";

    private void Awake()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    private void OnValidate()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    public string LayerName
    {
        get { return layerName; }
        set
        {
            layerName = value;
            foreach (Renderer renderer in GetComponents<Renderer>())
                renderer.sortingLayerName = layerName;
        }
    }

    public int OrderInLayer
    {
        get { return orderInLayer; }
        set
        {
            orderInLayer = value;
            foreach (Renderer renderer in GetComponents<Renderer>())
                renderer.sortingOrder = orderInLayer;
        }
    }
}

/// <summary>
/// Marker attribute on layerName; it carries no data.
/// </summary>
class SortingLayerAttribute : PropertyAttribute
{
}
