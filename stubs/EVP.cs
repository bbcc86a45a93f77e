// Stand-in for the EVP vehicle physics package: the fields that the game's scripts set; nothing drives.
using UnityEngine;

namespace EVP
{
	public class VehicleCameraController : MonoBehaviour
	{
		public Transform target;
		public Transform targetFixedPosition;
	}

	public class CarController : MonoBehaviour
	{
		public class Inputs { public bool istilt; }
		public class Engine { public float[] powerArray; }
		public Inputs inputs = new Inputs();
		public Engine engine = new Engine();
	}
}
