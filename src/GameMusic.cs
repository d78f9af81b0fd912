/*
 * Serializable record that pairs a GameScene value with an AudioClip.
 */
using System;
using Lanretor.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SmartLocalization;

[Serializable]
public class GameMusic
{
    public GameScene scene;
    public AudioClip bgm;
}
