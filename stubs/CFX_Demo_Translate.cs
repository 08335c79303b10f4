// Stand-in for the Cartoon FX demo script CFX_Demo_Translate; the game only disables it.
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour { }
