/*
 * Stores a selected team group index through SetupElements; its enable and disable hooks do
 * nothing.
 */
using UnityEngine;

public class TeamsSelectionManager : MonoBehaviour
{
    //INDICE DE GRUPO DE EQUIPO SELECCIONADO
    private int teamGroupSelected;

    #region BASE_METHODS
    void OnEnable()
    {

    }

    void OnDisable()
    {

    }
    #endregion

    private void SetupElements(int leIdx)
    {
        teamGroupSelected = leIdx;
    }

}
