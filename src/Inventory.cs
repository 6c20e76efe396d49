/*
 * Holds carried sticks or wood, one kind at a time, as children of slot transforms gathered from
 * two parent objects. When an item is picked up, the first empty slot takes it and the axe is
 * hidden, and the load lowers the speed multiplier that FPSController reads. Pressing Q drops
 * everything and brings the axe back.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public static Inventory Instance;

    [SerializeField] private GameObject _axe;
    [SerializeField] private Transform _sticksParent;
    [SerializeField] private Transform _woodParent;

    public float _dropForce = 1;

    /// <summary>
    /// These are filled once in Awake from the children of the slot parents. A slot is free when it
    /// has no child.
    /// </summary>
    private Transform[] StickSlots;
    private Transform[] WoodSlots;

    private int _sticksCount;
    private int _woodCount;

    private enum ItemType { None, Stick, Wood }
    /// <summary>
    /// The kind is set by the first add attempt and reset only by DropAll, which keeps sticks and
    /// wood from mixing.
    /// </summary>
    private ItemType _currentType;

    private void Awake()
    {
        Instance = this;
        GetSlots();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q)) DropAll();
    }

    private void GetSlots()
    {
        StickSlots = new Transform[_sticksParent.childCount];
        for(int i = 0; i < StickSlots.Length; i++) StickSlots[i] = _sticksParent.GetChild(i);

        WoodSlots = new Transform[_woodParent.childCount];
        for (int i = 0; i < WoodSlots.Length; i++) WoodSlots[i] = _woodParent.GetChild(i);
    }

    public float GetSpeedMultiplier()
    {
        // The load scales the slowdown: 3 of 5 stick slots gives 1 - 0.3 * 0.6 = 0.82, and full
        // wood slots give 0.5.
        if (_currentType == ItemType.Stick)
            return 1 - (0.3f * ((float)_sticksCount / StickSlots.Length));
        else if (_currentType == ItemType.Wood)
            return 1 - (0.5f * ((float)_woodCount / WoodSlots.Length));
        else
            return 1; 
    }

    public bool TryAddStick(Transform stick)
    {
        if (_currentType == ItemType.Wood) return false;

        // The kind is claimed before the slot search, so it stays Stick even when no slot is free.
        if (_currentType == ItemType.None)
            _currentType = ItemType.Stick;

        int availableIndex = -1;
        for(int i = 0; i < StickSlots.Length; i++)
        {
            if(StickSlots[i].childCount == 0)
            {
                availableIndex = i;
                break;
            }
        }

        if (availableIndex != -1)
        {
            _axe.SetActive(false);

            stick.parent = StickSlots[availableIndex];
            stick.localPosition = Vector3.zero;
            _sticksCount++;

            return true;
        }

        return false;
    }

    public bool TryAddWood(Transform wood)
    {
        if (_currentType == ItemType.Stick) return false;

        if (_currentType == ItemType.None)
            _currentType = ItemType.Wood;

        int availableIndex = -1;
        for (int i = 0; i < WoodSlots.Length; i++)
        {
            if (WoodSlots[i].childCount == 0)
            {
                availableIndex = i;
                break;
            }
        }

        if (availableIndex != -1)
        {
            _axe.SetActive(false);

            // Wood uses the same slot logic as sticks, but each piece also gets a fixed local
            // rotation and unit scale.
            wood.parent = WoodSlots[availableIndex];
            wood.localPosition = Vector3.zero;
            wood.localRotation = new Quaternion(0.7f, 0, 0,0.7f);
            wood.localScale = Vector3.one;
            _woodCount++;

            return true;
        }

        return false;
    }

    private void DropAll()
    {
        if (_currentType == ItemType.Stick)
        {
            foreach (Transform slot in StickSlots)
            {
                if (slot.childCount != 0)
                {
                    Transform s = slot.GetChild(0);
                    // Drop unparents the item, which empties the slot; the scale is then set on
                    // the now-root object.
                    s.GetComponent<StickItem>().Drop();
                    s.localScale = Vector3.one;
                }
                    
            }
        }else if(_currentType == ItemType.Wood)
        {
            foreach (Transform slot in WoodSlots)
            {
                if (slot.childCount != 0)
                {
                    Transform w = slot.GetChild(0);
                    w.GetComponent<WoodItem>().Drop();
                    w.localScale = Vector3.one;
                }
            }
        }

        // This runs even when nothing is carried, so Q always shows the axe and clears the kind
        // and counts.
        _currentType = ItemType.None;
        _sticksCount = _woodCount = 0;
        _axe.SetActive(true);
    }
}
