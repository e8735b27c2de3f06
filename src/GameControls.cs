using Engine;
using UnityEngine;

/// <summary>
/// Use Instance; a second construction trips the base class assert.
/// </summary>
public class GameControls : ControlsBase<GameControls>
{
    public GameControls()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
       
    }

}
