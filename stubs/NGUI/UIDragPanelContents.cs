// Stand-in for NGUI's UIDragPanelContents: written from the game's calls (only enabled/disabled).
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
}
