// Stand-in for the VacuumShaders Curved World plug-in: its global controller holding the bend sizes.
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
	public class CurvedWorld_GlobalController : MonoBehaviour
	{
		public bool bIsDisabled;
		public float _V_CW_X_Bend_Size_GLOBAL;
		public float _V_CW_Y_Bend_Size_GLOBAL;
	}
}
