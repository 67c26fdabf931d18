/*
 * A pet model as PetModelManager hands it out: the loaded model under its wrapper (petModel, or
 * gamePrefab for the run), or the default picture when the model is not there (defaultObj).
 */
using UnityEngine;

public class PetShownModel
{
    // true when the pet's model is loaded, false for the default picture
    public bool isPrefab;
    // the UI model's wrapper
    public PetAnimaCtrl petModel;
    // the default picture of a pet whose model is missing
    public DefaultPetModel defaultObj;
    // the model of the run
    public GameObject gamePrefab;
}
