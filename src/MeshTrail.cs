/*
 * Builds a ribbon mesh behind this object. When the object moves far enough, a left and right
 * vertex pair is pushed onto the front of linked lists; pairs older than lifeTime are dropped from
 * the back, and the surviving pairs are rebuilt into a triangle strip on a separate Trail object.
 * The ribbon's plane comes from renderDirection crossed with the object's forward, and a zero
 * renderDirection stops the mesh from being rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshTrail : MonoBehaviour
{

    public float lifeTime = 1f;
    public float changeTime = 0.5f;

    public float widthStart = 1f;
    public float widthEnd = 1f;

    public float vertexDistanceMin = 0.1f;

    public Vector3 renderDirection = new Vector3(0, 0, -1);
    public Material trailMaterial;

    Transform trans;
    Mesh mesh;

    LinkedList<Vector3> centerPositions;
    /// <summary>
    /// The three lists are kept in step: newest at First, oldest at Last, and each add or removal
    /// touches all of them.
    /// </summary>
    LinkedList<Vertex> leftVertices, rightVertices;

    public bool pausing = false;
    public Rigidbody roller_rigidbody;
    private class Vertex
    {
        Vector3 centerPosition, derivedDirection;
        float creationTime;

        public Vertex(Vector3 position, Vector3 centerPosition, Vector3 derivedDirection)
        {
            Position = position;
            this.centerPosition = centerPosition;
            this.derivedDirection = derivedDirection;
            creationTime = Time.time;
        }

        public Vector3 Position { get; private set; }
        public float TimeAlive { get { return Time.time - creationTime; } }

        public void AdjustWidth(float width)
        {
            Position = centerPosition + derivedDirection * width;
        }
    }

    void Awake()
    {
        // The Trail object is created without a parent, so the mesh vertices, which are world
        // positions, are drawn where this object moved.
        GameObject trail = new GameObject("Trail", typeof(MeshRenderer), typeof(MeshFilter));

        mesh = new Mesh();
        trail.GetComponent<MeshFilter>().mesh = mesh;

        //SET MATERIAL
        trail.GetComponent<Renderer>().material = trailMaterial;

        trans = transform;
        centerPositions = new LinkedList<Vector3>();
        // Seeding with the start position gives TryAddVertices a previous point to measure the
        // first step from.
        centerPositions.AddFirst(trans.position);

        leftVertices = new LinkedList<Vertex>();
        rightVertices = new LinkedList<Vertex>();
    }

    void Update()
    {
        // The non-short-circuit | runs both add and remove every frame; with || a frame that adds
        // would skip removal. While pausing nothing changes, but ages keep growing from Time.time,
        // so expired pairs are dropped on the first frame after resuming.
        if (!pausing)
            if (TryAddVertices() | TryRemoveVertices())
                SetMesh();
    }

    /// <summary>
    /// Creates left and right-side vertices if the center has moved far enough from its last position.
    /// </summary>
    /// <returns><c>true</c>if vertices were created.</returns>
    bool TryAddVertices()
    {
        bool addedVertices = false;

        // Compares squared lengths to avoid a square root: with vertexDistanceMin 0.1 a pair is
        // added once the object is more than 0.1 units (0.01 squared) from the last center.
        if ((centerPositions.First.Value - trans.position).sqrMagnitude > vertexDistanceMin * vertexDistanceMin)
        {
            // right is not normalised, so its length scales the width. With renderDirection (0, 1,
            // 0) and forward (0, 0, 1) it is (1, 0, 0), and widthStart 1 puts the vertices 0.5
            // either side; with the default (0, 0, -1) and that forward it is zero and both
            // vertices sit on the center.
            Vector3 right = Vector3.Cross(renderDirection, transform.forward);
            Vector3 leftPosition = trans.position + right * -widthStart * 0.5f;
            Vector3 rightPosition = trans.position + right * widthStart * 0.5f;
                
            leftVertices.AddFirst(new Vertex(leftPosition, trans.position, (leftPosition - trans.position).normalized));
            rightVertices.AddFirst(new Vertex(rightPosition, trans.position, (rightPosition - trans.position).normalized));

            centerPositions.AddFirst(trans.position);
            addedVertices = true;
        }

        return addedVertices;
    }

    bool TryRemoveVertices()
    {
        bool removedVertices = false;

        LinkedListNode<Vertex> last = leftVertices.Last;
        // Pairs are added in time order, so ages fall from Last to First and the loop can stop at
        // the first pair still within lifeTime.
        while (last != null && last.Value.TimeAlive > lifeTime)
        {
            leftVertices.RemoveLast();
            last = leftVertices.Last;
            rightVertices.RemoveLast();
            centerPositions.RemoveLast();
            removedVertices = true;
        }

        return removedVertices;
    }

    /// <summary>
    /// Adjust the mesh triangles based on the position and direction of the object we're trailing.
    /// </summary>
    void SetMesh()
    {

        // A zero renderDirection leaves the previous mesh in place rather than clearing it.
        if (renderDirection.sqrMagnitude > 0)
        {
            if (centerPositions.Count < 2) return;

            Vector3[] vertices = new Vector3[centerPositions.Count * 2];
            Vector2[] uvs = new Vector2[centerPositions.Count * 2];
            int[] tris = new int[(centerPositions.Count - 1) * 6];

            LinkedListNode<Vertex> leftNode = leftVertices.First, rightNode = rightVertices.First;
            for (int i = 0; i < leftVertices.Count; i++)
            {
                Vertex left = leftNode.Value, right = rightNode.Value;
                int vc = i * 2;

                vertices[vc] = left.Position;
                vertices[vc + 1] = right.Position;

                // u is the pair's age in seconds, not a fraction; with lifeTime 1 it runs from
                // near 0 at the newest pair to about 1 at the oldest. v is 0 on the left edge and
                // 1 on the right.
                float percent = left.TimeAlive;
                uvs[vc] = new Vector2(percent, 0);
                uvs[vc + 1] = new Vector2(percent, 1);

                if (i > 0)
                {
                    // Each pair closes a quad with the previous one; for i = 1 (vc = 2) the
                    // triangles are 0, 1, 3 and 0, 3, 2.
                    int tc = (i - 1) * 6;

                    tris[tc] = vc - 2;
                    tris[tc + 1] = vc - 1;
                    tris[tc + 2] = vc + 1;

                    tris[tc + 3] = vc - 2;
                    tris[tc + 4] = vc + 1;
                    tris[tc + 5] = vc;
                }

                leftNode = leftNode.Next;
                rightNode = rightNode.Next;
            }
            
            // Clearing first keeps the old triangle indices from being checked against a vertex
            // array of a different length while the new data is assigned.
            mesh.Clear();
            mesh.vertices = vertices;
            mesh.uv = uvs;
            mesh.triangles = tris;
        }
        
    }
}
