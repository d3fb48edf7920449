/*
 * Flag values that can be OR-combined: Reflective | Refractive gives 3, and Simple is zero.
 */
using System;
using UnityEngine;

namespace LPWAsset {
	[Flags]
	public enum WaterMode {
		Simple = 0,
		Reflective = 1,
		Refractive = 2
	}
}
