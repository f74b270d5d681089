using UnityEngine.AI;
using UnityEngine;

public class soucoupe : MonoBehaviour
{
    public float timer;
    public NavMeshAgent soucouppe;
    public GameObject child, targetSoucoupe;
    public BoxCollider boxcol;
    // Start is called before the first frame update
    void OnAwake()
    {

    }

    void Start()
    {
        soucouppe = GetComponent<NavMeshAgent>();
        // Integer Random.Range gives 1, 2 or 3 seconds, never 4.
        timer = Random.Range(1, 4);
        soucouppe.SetDestination(GetRandomLocation());
    }

    // Update is called once per frame

    void Update()
    {
        //child c'est le truc orange qui est mort detecteur

        child.transform.position = new Vector3(transform.position.x, child.transform.position.y, transform.position.z);


        // When the timer runs out the saucer picks a new destination even if the old one was not
        // reached.
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            soucouppe.SetDestination(GetRandomLocation());
            timer = Random.Range(1, 4);


        }
    }
    public Vector3 GetRandomLocation()
    {
        NavMeshTriangulation navMeshData = NavMesh.CalculateTriangulation();
        // Pick the first index of a random triangle
        int vertexIndex = Random.Range(0, navMeshData.indices.Length / 3) * 3;
        // get the points from vertices collection in our out triangle 
        Vector3 point = Vector3.Lerp(navMeshData.vertices[navMeshData.indices[vertexIndex]], navMeshData.vertices[navMeshData.indices[vertexIndex + 1]], Random.value);
        // Select the point in second side of the triangle 
        point = Vector3.Lerp(point, navMeshData.vertices[navMeshData.indices[vertexIndex + 2]], Random.value);
        return point;
    }

    public void OnTriggerEnter(Collider col)
    {
            // Only untagged objects touched by the trigger are destroyed.
            if (col.gameObject.tag == "Untagged")
            {
                Destroy(col.gameObject);
            }
        

    }
}

public class targett : MonoBehaviour
{
    public GameObject TargetSoucoupe;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
