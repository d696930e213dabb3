// Stand-in for NGUI's UITable: written from the game's calls (only looked up).
using UnityEngine;

public class UITable : MonoBehaviour
{
}
