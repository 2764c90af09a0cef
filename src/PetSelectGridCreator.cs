/*
 * Fills the pet list with one grid per PetConfig, reusing existing grids by index and spawning
 * extra ones from the template. It then repositions the UIGrid and resets the UIScrollView on the
 * same object. The work runs in a coroutine started by CreateGrids, but all of it comes before its
 * single yield, so it finishes inside the StartCoroutine call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Config;

class PetSelectGridCreator : BaseGridCreator
{
    public override void CreateGrids()
    {
        base.CreateGrids();

        StartCoroutine(loadGrids());

    }

    IEnumerator loadGrids()
    {
        List<BaseGrid> oldPetGrid_list = GetList();
        int newCount = 0;

        List<PetConfig> petConfig = ConfigManager.getPetConfigList();
        int petNum = petConfig.Count;
        for (int i = 0; i < petNum; ++i)
        {
            BaseGrid tmpPet;
            if (i < oldPetGrid_list.Count)
            {
                tmpPet = oldPetGrid_list[i];

            }
            else
            {
                tmpPet = NGUITools.AddChild(this.gameObject, templatePrefab).GetComponent<BaseGrid>();
                this.AddGrid(tmpPet);
            }
            tmpPet.name = "pet" + i.ToString();
            tmpPet.gameObject.SetActive(true);
            tmpPet.SetGridData(petConfig[i]);
            newCount++;
        }
        transform.GetComponent<UIGrid>().Reposition();
        transform.GetComponent<UIScrollView>().ResetPosition();
        yield return null;
    }

    public void reposition()
    {
        transform.GetComponent<UIGrid>().Reposition();
    }
}
