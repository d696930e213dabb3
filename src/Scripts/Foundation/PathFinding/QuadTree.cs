using UnityEngine;


namespace SimpleAI.Navigation
{
}
