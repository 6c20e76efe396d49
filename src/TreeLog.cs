/*
 * A choppable log whose mass comes from its mesh collider's volume at density 25 and also serves
 * as its hit points. When hit points run out, a log with child logs refills and releases them as
 * physics bodies. A log without children spawns loot inside its volume and destroys itself.
 */
using UnityEngine;

public class TreeLog : Interactable
{
    private enum DropType { Wood, Stick}

    [SerializeField] private DropType _dropType;

    private float _density = 25;
    [SerializeField] private float _mass;
    [SerializeField] private float _hp;

    private MeshCollider _collider;

    private void Awake()
    {
        _collider = GetComponent<MeshCollider>();
        _mass = CalculateMass();
        _hp = _mass;
    }

    public void Activate()
    {
        transform.parent = null;
        // Each released log gets a rigidbody weighted by its computed mass.
        Rigidbody rb = gameObject.AddComponent<Rigidbody>();
        rb.interpolation = RigidbodyInterpolation.Interpolate;
        rb.mass = _mass;
    }

    public void GetDamage(float damage)
    {
        if (_hp > damage)
        {
            _hp -= damage;
        }
        else
        {
            if (transform.childCount != 0)
            {
                // Hit points refill, so after its children fall the same log must be chopped
                // again.
                _hp = _mass;
                DetachChildren();
            }
            else
            {
                DropLoot();
            }
        }
    }

    private void DropLoot()
    {
        Transform prefab = _dropType == DropType.Stick ? Links.randomItemStick : Links.randomItemWood;

        // Mass 24 gives round(3.4) = 3 pieces, or 6 for sticks. Every piece uses the one prefab
        // picked above.
        int count = Mathf.RoundToInt(1 + (_mass / 10));
        if (_dropType == DropType.Stick) count *= 2; 

        for (int i = 0; i < count; i++)
        {
            Instantiate(
                prefab,
                GetRandomPointInside() + new Vector3(0, 0.5f, 0),
                transform.rotation
            );
        }

        Destroy(gameObject);
    }

    private void DetachChildren()
    {
        int childCount = transform.childCount;

        for (int i = 0; i < childCount; i++)
        {
            // Activate unparents each child, so index 0 holds the next child on every pass.
            if (transform.GetChild(0).TryGetComponent<TreeLog>(out TreeLog log))
                log.Activate();
        }
    }

    private float CalculateMass()
    {
        Mesh mesh = _collider.sharedMesh;
        if (mesh == null)
            return 0;

        Vector3[] vertices = mesh.vertices;
        int[] triangles = mesh.triangles;

        float volume = 0f;

        for (int i = 0; i < triangles.Length; i += 3)
        {
            Vector3 v0 = vertices[triangles[i]];
            Vector3 v1 = vertices[triangles[i + 1]];
            Vector3 v2 = vertices[triangles[i + 2]];

            // This is the signed volume of the tetrahedron from the origin to this triangle.
            // Summed over a closed mesh, these give the enclosed volume in local units.
            volume += Vector3.Dot(v0, Vector3.Cross(v1, v2)) / 6f;
        }

        Vector3 lossyScale = transform.lossyScale;
        float scaleMultiplier = Mathf.Abs(lossyScale.x * lossyScale.y * lossyScale.z);

        float worldVolume = Mathf.Abs(volume) * scaleMultiplier;

        return worldVolume * _density;
    }

    private Vector3 GetRandomPointInside()
    {
        Bounds bounds = _collider.bounds;

        for (int i = 0; i < 30; i++)
        {
            Vector3 point = new Vector3(
                Random.Range(bounds.min.x, bounds.max.x),
                Random.Range(bounds.min.y, bounds.max.y),
                Random.Range(bounds.min.z, bounds.max.z)
            );

            // A sample counts as inside when ClosestPoint returns it unchanged. After 30 misses,
            // the bounds centre is used.
            if ((_collider.ClosestPoint(point) - point).sqrMagnitude < 0.000001f)
                return point;
        }

        return bounds.center;
    }

    private void OnDestroy() {
    }
}
