/*
 * Two measurement units: Pixels is 0, Percent is 1.
 */
using DeepThought;


public enum MeasurementUnit
{
	Pixels,
	Percent
}
