/*
 * Adds no members to HideExcessAreaAbstractBehaviour, so it behaves as that base class.
 */
using UnityEngine;

namespace Vuforia
{
    public class HideExcessAreaBehaviour : HideExcessAreaAbstractBehaviour
    {
    }
}
