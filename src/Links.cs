/*
 * LinksContainer copies its inspector-assigned loot prefab arrays into the static Links class in
 * Awake. TreeLog then picks random prefabs from these arrays, so each array must be set and
 * non-empty before a pick.
 */
using UnityEngine;

public class LinksContainer : MonoBehaviour
{
    [SerializeField] private Transform[] _itemSticks;
    [SerializeField] private Transform[] _itemWoods;

    private void Awake()
    {
        Links.ItemSticks = _itemSticks;
        Links.ItemWoods = _itemWoods;
    }
}

public static class Links
{
    public static Transform[] ItemSticks;
    public static Transform[] ItemWoods;

    public static Transform randomItemStick => ItemSticks[Random.Range(0, ItemSticks.Length)];
    public static Transform randomItemWood => ItemWoods[Random.Range(0, ItemWoods.Length)];
}
