// The engine host's Game scene, built in code.
using UnityEngine;
using static Build;

static partial class Scenes
{
    static void BuildGame()
    {
    }
}
