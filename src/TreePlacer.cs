/*
 * Rolls against _spawnChance once in Awake. On success it casts a ray down from 10 units above
 * onto the filtered layers and spawns a tree at the hit as a child, with a random scale from 30 to
 * 75 and a random turn.
 */
using UnityEngine;

public class TreePlacer : MonoBehaviour
{
    [SerializeField] private LayerMask _filter;
    [SerializeField] private GameObject _treePrefab;
    [SerializeField, Range(0f, 1f)] private float _spawnChance;

    private void Awake()
    {
        if (Random.value <= _spawnChance)
        {
            if (Physics.Raycast(transform.position + new Vector3(0, 10, 0), Vector3.down, out RaycastHit hit, 20f, _filter))
            {
                GameObject tree = Instantiate(_treePrefab, hit.point, Quaternion.identity, transform);
                tree.transform.localScale = Vector3.one * Random.Range(30f, 75f);
                tree.transform.Rotate(-90, 0, Random.Range(0, 359));
            }
        }
        
    }
}
