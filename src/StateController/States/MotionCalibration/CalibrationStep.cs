using System;

/// <summary>
/// The pictures of the calibration panel; the values index its selector widgets and sprites to fill.
/// </summary>
internal enum CalibrationSprite
{
	Left,
	Right,
	Top,
	LeftTennis,
	RightTennis
}

/// <summary>
/// One step of a calibration: the pose to reach and its directive text.
/// </summary>
[Serializable]
internal class CalibrationStep
{
	public CalibrationSprite type;
	public string LocalizationKey;
}
