/*
 * Copies master's local position onto slave every frame while both are assigned.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class Updatejoystic: MonoBehaviour
{
  public Transform slave;
  public Transform master;

  private void Update() {
    if (this.slave != null && this.master != null) {
        this.slave.localPosition = this.master.localPosition;
    }
  }
}
