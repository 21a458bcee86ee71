/*
 * Holds a single status value as a string in a public field.
 */
using UnityEngine;

public class Status  {

    public string status;
     
}
