using UnityEngine;
using Assets.Scripts.Config;

/// <summary>
/// Grid creator that only runs the base CreateGrids.
/// </summary>
internal class EnergySpriteCreator : BaseGridCreator
{
    public GameObject gridprefab;
    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void CreateGrids()
    {
        base.CreateGrids();
    }
}
