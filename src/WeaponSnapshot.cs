/*
 * Plain holder for one cannon name and one missile name.
 */
using UnityEngine;

public class WeaponSnapshot {

	public string cannon;
	public string missile;
}
