/*
 * Enum options for spline orientation, wrap behaviour and endpoint handling.
 */
using UnityEngine;

public enum eOrientationMode { NODE, TANGENT }
public enum eWrapMode { ONCE, LOOP }
public enum eEndPointsMode { AUTO, AUTOCLOSED, EXPLICIT }
