// Stand-in for NGUI's UIScrollBar: written from the game's calls (only looked up and enabled/disabled).
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
}
