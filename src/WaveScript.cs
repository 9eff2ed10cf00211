/*
 * Turns a mesh into a surface that carries ripple waves. Start subdivides the triangles
 * iterationCount times through returnMiddlePoint, builds a new mesh with simple UVs, and records
 * each vertex's neighbours in VertArray. CreateWave or CreateRandomWave seeds a start vertex with
 * InitialForce. Every CheckDelay seconds Update lifts seeded vertices by AmplitudeIncrease and
 * passes fresh force to idle neighbours while shockwaveDistance lasts. Vertices then sink back to
 * their rest height and leave AffectedVerts.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveScript : MonoBehaviour {

    public Mesh meshOriginal;
    public int[] triangles;
    /// <summary>
    /// After Start this holds the subdivided rest positions that Update restores falling vertices
    /// to.
    /// </summary>
    public Vector3[] vertices;
    float CurrentDelay;
    public float CheckDelay;
    /// <summary>
    /// Starting value of shockwaveDistance, restored whenever no vertex is moving.
    /// </summary>
    int shockwaveDistanceInit;
    /// <summary>
    /// Number of steps during which seeded vertices may still pass force to their neighbours.
    /// </summary>
    public int shockwaveDistance = 10;
    public float InitialForce = 10;
    public float AmplitudeIncrease = 1f;
    /// <summary>
    /// Each pass splits every triangle into four, so 2 passes turn 1 triangle into 16.
    /// </summary>
    public int iterationCount;
    public List<int> AffectedVerts;
    /// <summary>
    /// Copy of AffectedVerts taken each step, so vertices added during a step wait until the next
    /// one.
    /// </summary>
    public List<int> newAffectedVerts;
    public MyVertStruct[] VertArray;
    /// <summary>
    /// Wave state per vertex: nb lists the indices that share a triangle with this vertex's
    /// position, RemainingForce is the height still to rise, and fall marks the descent.
    /// </summary>
    [System.Serializable]
    public struct MyVertStruct
    {
        public List<int> nb;
        public float RemainingForce;
        public bool fall;
    };

    // Use this for initialization
    void Start () {
        shockwaveDistanceInit = shockwaveDistance;

        meshOriginal = GetComponent<MeshFilter>().sharedMesh;
        triangles = meshOriginal.triangles;
        vertices = meshOriginal.vertices;
        //Split the triangle multiple times
        for (int j = 0; j < iterationCount; j ++)
        {
            List<int> newTriangles = new List<int>();
            for (int i = 0; i < triangles.Length; i += 3)
            {
                // a, b and c are the edge midpoints. The four triangles below are the three corner
                // triangles and the middle one, all in the original winding order.
                int a = returnMiddlePoint(triangles[i], triangles[i + 1]);
                int b = returnMiddlePoint(triangles[i + 1], triangles[i + 2]);
                int c = returnMiddlePoint(triangles[i + 2], triangles[i]);
                newTriangles.Add(triangles[i]);
                newTriangles.Add(a);
                newTriangles.Add(c);
                newTriangles.Add(triangles[i + 1]);
                newTriangles.Add(b);
                newTriangles.Add(a);
                newTriangles.Add(triangles[i + 2]);
                newTriangles.Add(c);
                newTriangles.Add(b);
                newTriangles.Add(a);
                newTriangles.Add(b);
                newTriangles.Add(c);
            }
            triangles = newTriangles.ToArray();
        }
        Mesh newMesh = new Mesh();
        newMesh.vertices = vertices;
        Vector2[] uv = new Vector2[vertices.Length];
        newMesh.RecalculateBounds();
        Bounds boundaries = newMesh.bounds;
        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 normal = vertices[i];
            normal.Normalize();
            // UVs divide the normalized vertex direction by the bounds' half-size. For example, a
            // vertex at (2,0,0) with extents.x 4 gives u 0.25.
            uv[i].x = normal.x / boundaries.extents.x;
            uv[i].y = normal.z / boundaries.extents.z;
        }
        newMesh.uv = uv;
        newMesh.triangles = triangles;
        GetComponent<MeshFilter>().mesh = newMesh;
        // This runs on the Mesh object just handed to the filter, so the shown mesh gets the new
        // normals.
        newMesh.RecalculateNormals();

        /* A MAP is created to identity the neighbours that
        are directly connected to each point */

        VertArray = new MyVertStruct[vertices.Length];

        // Neighbours are matched by position rather than index, so separate vertices at the same
        // point share neighbours. The vertex itself and repeated indices are left out, and the
        // scan costs vertices times triangles.
        for (int i = 0; i < vertices.Length; i++)
        {
            VertArray[i].nb = new List<int>();

            for (int j = 0; j < triangles.Length; j += 3)
            {
                if (vertices[triangles[j]] == vertices[i])
                {
                    if (VertArray[i].nb.Contains(triangles[j]) == false && triangles[j] != i)
                        VertArray[i].nb.Add(triangles[j]);
                    if (VertArray[i].nb.Contains(triangles[j + 1]) == false && triangles[j + 1] != i)
                        VertArray[i].nb.Add(triangles[j + 1]);
                    if (VertArray[i].nb.Contains(triangles[j + 2]) == false && triangles[j + 2] != i)
                        VertArray[i].nb.Add(triangles[j + 2]);
                }
                else if (vertices[triangles[j + 1]] == vertices[i])
                {
                    if (VertArray[i].nb.Contains(triangles[j]) == false && triangles[j] != i)
                        VertArray[i].nb.Add(triangles[j]);
                    if (VertArray[i].nb.Contains(triangles[j + 1]) == false && triangles[j + 1] != i)
                        VertArray[i].nb.Add(triangles[j + 1]);
                    if (VertArray[i].nb.Contains(triangles[j + 2]) == false && triangles[j + 2] != i)
                        VertArray[i].nb.Add(triangles[j + 2]);
                }
                else if (vertices[triangles[j + 2]] == vertices[i])
                {
                    if (VertArray[i].nb.Contains(triangles[j]) == false && triangles[j] != i)
                        VertArray[i].nb.Add(triangles[j]);
                    if (VertArray[i].nb.Contains(triangles[j + 1]) == false && triangles[j + 1] != i)
                        VertArray[i].nb.Add(triangles[j + 1]);
                    if (VertArray[i].nb.Contains(triangles[j + 2]) == false && triangles[j + 2] != i)
                        VertArray[i].nb.Add(triangles[j + 2]);
                }
            }
        }
    }

    // Update is called once per frame
    void Update () {
        //Delay handler for insanely fast wave production
        if (CurrentDelay < CheckDelay)
        {
            // A step runs on the first frame after CurrentDelay reaches CheckDelay, and that
            // frame's time is not counted toward the next step.
            CurrentDelay += Time.deltaTime;
        }
        else
        {
            CurrentDelay = 0;
            //Affectedvert indicates the positions that are being affected, 0 indicates no wave has started
            if (AffectedVerts.Count == 0)
            {
                // Nothing is moving, so the spread budget is refilled for the next wave.
                shockwaveDistance = shockwaveDistanceInit;
            }
            else
            {
                Mesh mesh = GetComponent<MeshFilter>().mesh;
                // mesh.vertices returns a copy, so edits go into meshVertices and are written back
                // with mesh.vertices.
                Vector3[] meshVertices = mesh.vertices;

                newAffectedVerts = new List<int>(AffectedVerts.Count);
                List<int> ToBeRemoved = new List<int>();
                for (int j = 0; j < AffectedVerts.Count; j++)
                {
                    newAffectedVerts.Add(AffectedVerts[j]);
                }
                for (int j = 0; j < newAffectedVerts.Count; j++)
                {
                    //This will restore the position of the wave effected sections
                    if (VertArray[newAffectedVerts[j]].fall)
                    {
                        // A falling vertex drops AmplitudeIncrease per step until it is below its
                        // rest height, then snaps to that height and is queued for removal.
                        if (meshVertices[newAffectedVerts[j]].y < vertices[newAffectedVerts[j]].y)
                        {
                            meshVertices[newAffectedVerts[j]].y = vertices[newAffectedVerts[j]].y;
                            VertArray[newAffectedVerts[j]].fall = false;
                            ToBeRemoved.Add(newAffectedVerts[j]);
                        }
                        else
                        {
                            meshVertices[newAffectedVerts[j]].y -= AmplitudeIncrease;
                        }
                    }
                    //Once the remaining force is used up the vertex starts falling
                    else if (VertArray[newAffectedVerts[j]].RemainingForce == 0)
                    {
                        // Switching to fall takes a whole step, so the vertex holds its peak for
                        // one step.
                        VertArray[newAffectedVerts[j]].fall = true;
                    }
                    //If the remaining Force is smaller than amplitude if will increase the position base on their remaining force
                    else if (VertArray[newAffectedVerts[j]].RemainingForce < AmplitudeIncrease)
                    {
                        // Partial last rise: with AmplitudeIncrease 1 and 0.4 force left, the
                        // vertex rises 0.4 and its force becomes 0.
                        meshVertices[newAffectedVerts[j]].y += VertArray[newAffectedVerts[j]].RemainingForce;
                        VertArray[newAffectedVerts[j]].RemainingForce = 0;
                    }
                    //Initialize the shockwave by setting the remaining force and adding to the affectedvert variable
                    //Initialize the spread by changing the new vertices position
                    else if (VertArray[newAffectedVerts[j]].RemainingForce == InitialForce && shockwaveDistance > 0)
                    {
                        // While shockwaveDistance is within four of its start, seeded vertices
                        // don't rise, and their force is zeroed so they turn to falling next step.
                        // For example, with a start of 10, vertices seeded at 10 down to 6 stay
                        // level, and from 5 down they lift.
                        if (shockwaveDistance < shockwaveDistanceInit - 4)
                        {
                            meshVertices[newAffectedVerts[j]].y += AmplitudeIncrease;
                            VertArray[newAffectedVerts[j]].RemainingForce -= AmplitudeIncrease;
                        }
                        else
                        {
                            VertArray[newAffectedVerts[j]].RemainingForce = 0;
                        }
                        // Only a vertex holding exactly InitialForce spreads, which is the step
                        // right after it was seeded. After that its force is lower and it takes
                        // the plain rise branch.
                        for (int i = 0; i < VertArray[newAffectedVerts[j]].nb.Count; i++)
                        {
                            // Only idle neighbours that are in no wave yet are seeded, so each
                            // vertex joins a wave once.
                            if (VertArray[VertArray[newAffectedVerts[j]].nb[i]].RemainingForce == 0 && AffectedVerts.Contains(VertArray[newAffectedVerts[j]].nb[i]) == false)
                            {
                                VertArray[VertArray[newAffectedVerts[j]].nb[i]].RemainingForce = InitialForce;
                                AffectedVerts.Add(VertArray[newAffectedVerts[j]].nb[i]);

                            }
                        }
                    }
                    else
                    {
                        // Plain climb: with InitialForce 10 and AmplitudeIncrease 1, a vertex
                        // rises 1 per step to about 10 above rest before falling.
                        meshVertices[newAffectedVerts[j]].y += AmplitudeIncrease;
                        VertArray[newAffectedVerts[j]].RemainingForce -= AmplitudeIncrease;
                    }
                    mesh.vertices = meshVertices;

                }
                // Normals are recomputed once per step after all heights have changed, so the
                // lighting follows the wave.
                mesh.RecalculateNormals();
                // Counts down once per active step. At 0 or below, seeded vertices stop passing
                // force on, which limits how far the ring travels.
                shockwaveDistance--;
                // Finished vertices leave the list as soon as they settle.
                for (int i = 0; i < ToBeRemoved.Count; i++)
                {
                    AffectedVerts.Remove(ToBeRemoved[i]);
                }
            }
        }

    }

    /// <summary>
    /// Seeds a wave at a random vertex. Random.Range with ints excludes the upper bound, so the
    /// index is within range.
    /// </summary>
    void CreateRandomWave()
    {
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        int startPoint = Random.Range(0, mesh.vertices.Length);
        AffectedVerts.Add(startPoint);
        VertArray[startPoint].RemainingForce += InitialForce;
    }
    /// <summary>
    /// Finds the vertex nearest StartPosition by adding the object's position to local vertex
    /// coordinates; rotation and scale are not applied. Ties keep the earlier index because the
    /// comparison is strict.
    /// </summary>
    public void CreateWave(Vector3 StartPosition)
    {
        float NearestDist = Mathf.Infinity;
        int startPoint = 0;

        Mesh mesh = GetComponent<MeshFilter>().mesh;
        for (int j = 0; j < mesh.vertices.Length; j += 1)
        {
            if (NearestDist > Vector3.Distance(StartPosition, this.transform.position + mesh.vertices[j]))
            {
                NearestDist = Vector3.Distance(StartPosition, this.transform.position + mesh.vertices[j]);
                startPoint = j;
            }
        }
        AffectedVerts.Add(startPoint);
        // Because of +=, seeding a vertex that already has force leaves it above InitialForce, so
        // it doesn't spread and only rises further.
        VertArray[startPoint].RemainingForce += InitialForce;
    }
    /* This function will subdivide the mesh cause semi-broken
    circle waves cause the distance checking to return nothing*/
    public int returnMiddlePoint(int p1, int p2)
    {
        // Returns the index of the midpoint of p1 and p2. An existing vertex at that position is
        // reused, so triangles sharing an edge share the new vertex.
        Vector3 point1 = vertices[p1];
        Vector3 point2 = vertices[p2];
        Vector3 middle = new Vector3(
            (point1.x + point2.x) * .5f,
            (point1.y + point2.y) * .5f,
            (point1.z + point2.z) * .5f);

        for (int i = 0; i < vertices.Length; i++)
        {
            // Vector3 == in Unity compares with a tiny tolerance, so a midpoint computed again
            // from the same edge matches the earlier one.
            if (vertices[i] == middle)
            {
                return i;
            }
        }
        // When no match is found, the array grows by one with the midpoint appended, and the new
        // last index is returned. For example, 24 vertices become 25 and 24 is returned.
        Vector3[] verticesArray = new Vector3[vertices.Length + 1];

        for (int i = 0; i < vertices.Length; i++)
        {
            verticesArray[i] = vertices[i];
        }
        verticesArray[verticesArray.Length - 1] = middle;
        vertices = verticesArray;
        return vertices.Length - 1;
    }

}
