/*
 * Singleton with an empty constructor and an empty Init override; it holds no state.
 */
using UnityEngine;
using Util;

public class ControlManager : Singleton<ControlManager> {
    public ControlManager()
    { 

    }

    protected override void Init()
    { 
        
    }
    

}
