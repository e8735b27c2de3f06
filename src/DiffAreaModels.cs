/*
 * A Unity component whose constructor and Start and Update callbacks all have empty bodies.
 */
using System;
using DG.Tweening;
using GamePlatform;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Util;
using Random = UnityEngine.Random;

public class DiffAreaModels : MonoBehaviour 
{

	public DiffAreaModels()
	{
	}

    void Start () 
	{
	}

    void Update()
    {
    }
}
