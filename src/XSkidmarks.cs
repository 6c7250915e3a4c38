/*
 * Builds one dynamic mesh of skid strips from points that callers feed in. Each AddSkidMark call
 * stores a cross-section in a fixed-size ring buffer and links it to an earlier section by that
 * section's global index. It also flags the buffer as changed. LateUpdate then rebuilds the whole
 * mesh at most once per frame, turning each linked pair of sections into a four-vertex quad whose
 * vertex alpha carries the mark intensity. Start resets only the object's position to the origin,
 * and the stored world-space points are used directly as vertices.
 */
using UnityEngine;

public class XSkidmarks : MonoBehaviour {
    /// <summary>
    /// Capacity of the ring buffer; Awake sizes the array from it, so it must be set before Awake
    /// runs. Once more marks than this have been added, the oldest slots are overwritten.
    /// </summary>
    public int maxMarks = 1024;
    public float markWidth = .275f;
    public float groundOffset = .02f;
    public float minDistance = .1f;

    private int indexShift;
    /// <summary>
    /// Total marks ever added, never wrapped; the slot is numMarks % maxMarks, and the unwrapped
    /// value is what callers get back as an index.
    /// </summary>
    private int numMarks;
    private markSection[] skidmarks;
    /// <summary>
    /// Set by AddSkidMark and cleared by LateUpdate, so the mesh is rebuilt only in frames where
    /// something was added.
    /// </summary>
    private bool updated;

    /// <summary>
    /// One cross-section of a strip; lastIndex of -1 marks a strip start, and posl/posr are its
    /// left and right edge points.
    /// </summary>
    private class markSection {
        public float intensity = 0;
        public int lastIndex;
        public Vector3 pos = Vector3.zero;
        public Vector3 normal = Vector3.zero;
        public Vector4 tangent = Vector4.zero;
        public Vector3 posl = Vector3.zero;
        public Vector3 posr = Vector3.zero;
    }

    void Start() {
        if (transform.position != Vector3.zero) {
            transform.position = Vector3.zero;
        }
    }

    void Awake() {
        skidmarks = new markSection[maxMarks];
        for (int i = 0; i < maxMarks; i++) {
            skidmarks[i] = new markSection();
        }

        if (GetComponent<MeshFilter>().mesh == null) {
            GetComponent<MeshFilter>().mesh = new Mesh();
        }
    }

    /// <summary>
    /// Intensity above 1 is clamped to 1 and a negative one is rejected with -1. The returned
    /// global index is what the caller passes back as lastIndex for the next point: the first call
    /// with -1 returns 0, and passing 0 links the next section to it.
    /// </summary>
    public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex) {
        if (intensity > 1)
            intensity = 1;

        if (intensity < 0)
            return -1;

        // For example, with maxMarks 1024 and numMarks 1030, slot 6 is reused.
        markSection curr = skidmarks[numMarks % maxMarks];

        curr.pos = pos + normal * groundOffset;
        curr.normal = normal;
        curr.intensity = intensity;
        curr.lastIndex = lastIndex;

        // The edge direction is the cross product of the travel direction and the normal, so it
        // lies across the strip in the surface plane; with markWidth .275 each edge sits .1375
        // from the centre.
        if (lastIndex != -1) {
            markSection last = skidmarks[lastIndex % maxMarks];
            Vector3 dir = curr.pos - last.pos;
            Vector3 xDir = Vector3.Cross(dir, normal).normalized;
            curr.posl = curr.pos + xDir * markWidth * .5f;
            curr.posr = curr.pos - xDir * markWidth * .5f;
            curr.tangent = new Vector4(xDir.x, xDir.y, xDir.z, 1);

            // A strip-start section got no edge points when it was added, so it borrows this
            // section's tangent and edges to give the first quad usable corners.
            if (last.lastIndex == -1) {
                last.tangent = curr.tangent;
                last.posl = curr.pos + xDir * markWidth * .5f;
                last.posr = curr.pos - xDir * markWidth * .5f;
            }
        }

        numMarks++;
        updated = true;
        return numMarks - 1;
    }

    void LateUpdate() {
        if (!updated)
            return;

        updated = false;
        var mesh = GetComponent<MeshFilter>().mesh;
        mesh.Clear();

        int validCount = 0;
        for(int i = 0; i < numMarks && i < maxMarks; i++) {
            // Counts sections that have a predecessor still inside the buffer. For example, with
            // numMarks 1100 and maxMarks 1024, lastIndex must exceed 76.
            if (skidmarks[i].lastIndex != -1 && skidmarks[i].lastIndex > numMarks-maxMarks) {
                validCount++;
            }
        }

        var vertices = new Vector3[validCount * 4];
        var normals = new Vector3[validCount * 4];
        var tangents = new Vector4[validCount * 4];
        var colors = new Color[validCount * 4];
        var uvs = new Vector2[validCount * 4];
        var triangles = new int[validCount * 6];

        validCount = 0;
        for(int i = 0; i < numMarks && i < maxMarks; i++) {
            var curr = skidmarks[i];
            if (curr.lastIndex != -1 && curr.lastIndex > numMarks-maxMarks) {
                var last = skidmarks[curr.lastIndex % maxMarks];
                vertices[validCount*4 + 0] = last.posl;
                vertices[validCount*4 + 1] = last.posr;
                vertices[validCount*4 + 2] = curr.posl;
                vertices[validCount*4 + 3] = curr.posr;

                normals[validCount*4 + 0] = last.normal;
                normals[validCount*4 + 1] = last.normal;
                normals[validCount*4 + 2] = curr.normal;
                normals[validCount*4 + 3] = curr.normal;

                tangents[validCount*4 + 0] = last.tangent;
                tangents[validCount*4 + 1] = last.tangent;
                tangents[validCount*4 + 2] = curr.tangent;
                tangents[validCount*4 + 3] = curr.tangent;

                colors[validCount*4 + 0] = new Color(0, 0, 0, last.intensity);
                colors[validCount*4 + 1] = new Color(0, 0, 0, last.intensity);
                colors[validCount*4 + 2] = new Color(0, 0, 0, curr.intensity);
                colors[validCount*4 + 3] = new Color(0, 0, 0, curr.intensity);

                uvs[validCount*4 + 0] = new Vector2(0.0f, 0.0f);
                uvs[validCount*4 + 1] = new Vector2(1.0f, 0.0f);
                uvs[validCount*4 + 2] = new Vector2(0.0f, 1.0f);
                uvs[validCount*4 + 3] = new Vector2(1.0f, 1.0f);

                // Indices are written out of order so the two triangles become (0,2,1) and
                // (2,3,1), which fixes their winding.
                triangles[validCount*6 + 0] = validCount*4 + 0;
                triangles[validCount*6 + 2] = validCount*4 + 1;
                triangles[validCount*6 + 1] = validCount*4 + 2;
                triangles[validCount*6 + 3] = validCount*4 + 2;
                triangles[validCount*6 + 5] = validCount*4 + 1;
                triangles[validCount*6 + 4] = validCount*4 + 3;

                validCount++;
            }
        }

        // Vertices are assigned before triangles because Unity checks triangle indices against the
        // current vertex count.
        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.tangents = tangents;
        mesh.triangles = triangles;
        mesh.colors = colors;
        mesh.uv = uvs;
    }
}
