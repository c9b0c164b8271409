#if UNITY_5_5_OR_NEWER
using UnityEngine;

namespace talvirel
{
    public class Rotater : MonoBehaviour
    {
        public enum Axis { X, Y, Z };

        public Axis axisMode;
        public float speed;
        
        void Start()
        {
        }

        void Update()
        {
            switch (axisMode)
            {
                case Axis.X:
                    this.transform.Rotate(Vector3.left, speed * Time.deltaTime);
                    break;
                case Axis.Y:
                    this.transform.Rotate(Vector3.up, speed * Time.deltaTime);
                    break;
                case Axis.Z:
                    this.transform.Rotate(Vector3.forward, speed * Time.deltaTime);
                    break;
            }
        }
        
    }
}
#endif
