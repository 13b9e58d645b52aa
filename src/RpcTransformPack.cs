/*
 * A transform message with position and rotation components held as strings and a double
 * timestamp; the string constructor passes its text to SerializePropertyBase.
 */
using UnityEngine;

public class RpcTransformPack : SerializePropertyBase
{
    public string posX;
    public string posY;
    public string posZ;
    public string rotX;
    public string rotY;
    public string rotZ;
    public string rotW;
    public double timestamp;
    public RpcTransformPack() : base() { }
    public RpcTransformPack(string str) : base(str) { }
}
