/*
 * Holds editor-assigned offset and scale curves for critical, resisted and normal damage text.
 */
using UnityEngine;

public class DamageTextEffect : MonoBehaviour
{
	public AnimationCurve[] CriticalOffsetCurves;
	public AnimationCurve[] CriticalScaleCurves;

	public AnimationCurve[] ResistOffsetCurves;
	public AnimationCurve[] ResistScaleCurves;

	public AnimationCurve[] NormalOffsetCurves;
	public AnimationCurve[] NormalScaleCurves;
}
