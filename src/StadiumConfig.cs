/*
 * Applies the stadium look for a match: Awake chooses the stadium index from the next-match data,
 * then Start assigns that stadium's materials and a random background.
 */
using UnityEngine;

public class StadiumConfig : MonoBehaviour
{
    //Data
    public static int stadiumIndex = 0;
    public GameObject stadObject;
    
    private Renderer stadRenderer;
    private BoxCollider stadCollider;

    [Header("Stadium Backgrounds")] 
    public Material[] stadBackMaterials;
    public Renderer stadBackRenderer;

    private void Awake()
    {
        stadRenderer = stadObject.GetComponent<MeshRenderer>();
        stadCollider = stadObject.GetComponent<BoxCollider>();
        // A saved stadium of -1 means a random pick from 0 to the stadium count minus one, since
        // the int Random.Range excludes its upper bound.
        if (FilesOperations.ReadNextMatchData().stadium == -1)
        {
            stadiumIndex = Random.Range(0, StadiumManager.stadiums.Count);
        }
        else
        {
            stadiumIndex = FilesOperations.ReadNextMatchData().stadium;
        }
    }

    private void Start()
    {
        stadRenderer.material = StadiumManager.stadiums[stadiumIndex].stadMaterial;
        stadCollider.material = StadiumManager.stadiums[stadiumIndex].stadPhysicsMaterial;
        stadBackRenderer.material = stadBackMaterials[Random.Range(0, stadBackMaterials.Length)];

    }
}
