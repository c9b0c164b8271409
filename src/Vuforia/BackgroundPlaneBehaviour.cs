/*
 * Adds no members to BackgroundPlaneAbstractBehaviour, so it behaves as that base class.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Vuforia;

namespace Vuforia
{
    public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
    {
    }
}
