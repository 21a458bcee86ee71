/*
 * String constants for object tags and names; Box and Package hold the same value.
 */
using UnityEngine;

public static class Tags
{
    public static string Item = "Item";
    public static string Box = "package";
    public static string Package = "package";
    public static string fire = "fire";
    public static string idle = "idle";
    public static string Gift = "Gift";



}
