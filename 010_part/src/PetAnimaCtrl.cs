/*
 * On the wrapper of a pet's UI model (Pets/prefab/pet_UI_n), whose child "Pet" is the model.
 * It shows the part of the model of the pet's evolve stage (children evolve_0, evolve_1 ... of
 * the model) and plays the model's animations: "select" once and then "stand"; in auto mode the
 * select animation comes again every 8 seconds.
 */
using UnityEngine;

public class PetAnimaCtrl : MonoBehaviour
{
    const string SELECT_ANIMA = "select";
    const string STAND_ANIMA = "stand";
    const float AUTO_PLAY_TIME = 8f;

    int petId;
    int evolveLevel;
    bool isAuto;

    /// <summary>
    /// Binds the pet and shows the stage evolveLevel (-1: the stage the pet is at).
    /// </summary>
    public void BindPet(int petId, int evolveLevel)
    {
        this.petId = petId;
        if (evolveLevel < 0)
        {
            evolveLevel = PetManager.SharedPetManager().getPet((ItemID)petId).EvolveLevel;
        }
        AutoFit(evolveLevel);
    }

    /// <summary>
    /// Shows the part of the model of that stage and hides the others.
    /// </summary>
    public void AutoFit(int evolveLevel)
    {
        this.evolveLevel = evolveLevel;
        Transform model = transform.Find("Pet");
        if (model == null) return;
        foreach (Transform child in model)
        {
            if (child.name.StartsWith("evolve_"))
            {
                child.gameObject.SetActive(child.name == "evolve_" + evolveLevel);
            }
        }
    }

    /// <summary>
    /// Shows the stage evolveLevel again (after an upgrade) and plays the select animation.
    /// </summary>
    public void Refresh(int evolveLevel)
    {
        AutoFit(evolveLevel);
        PlayWeaponSelect();
    }

    public void PlayWeaponSelect()
    {
        CancelInvoke("PlayWeaponSelect");
        Animation anima = GetAnimation();
        if (anima != null)
        {
            anima.Play(SELECT_ANIMA);
            anima.CrossFadeQueued(STAND_ANIMA);
        }
        if (isAuto)
        {
            Invoke("PlayWeaponSelect", AUTO_PLAY_TIME);
        }
    }

    /// <summary>
    /// Auto mode on: the select animation plays now and every 8 seconds; off: it stops coming.
    /// </summary>
    public void changeAuto(bool auto)
    {
        isAuto = auto;
        if (auto)
        {
            PlayWeaponSelect();
        }
        else
        {
            CancelInvoke("PlayWeaponSelect");
        }
    }

    /// <summary>
    /// Stops the animations and the auto mode.
    /// </summary>
    public void Cancel()
    {
        isAuto = false;
        CancelInvoke("PlayWeaponSelect");
        Animation anima = GetAnimation();
        if (anima != null)
        {
            anima.Stop();
        }
    }

    void OnDisable()
    {
        CancelInvoke("PlayWeaponSelect");
    }

    Animation GetAnimation()
    {
        Transform model = transform.Find("Pet");
        if (model == null) return null;
        return model.GetComponent<Animation>();
    }
}
