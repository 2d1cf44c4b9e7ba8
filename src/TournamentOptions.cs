using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Every callback is empty, and TournamentSelected does nothing when invoked.
/// </summary>
public class TournamentOptions : MonoBehaviour {

    private void Awake()
    {
        
    }
    
    private void OnEnable()
    {
        
    }
	
	private void OnDisable()
    {
        
    }
    
	public void TournamentSelected()
    {
		
	}
}
