/*
 * Holds one error message string in a plain public-field data class.
 */
using UnityEngine;

public class Error  {
    public string error;
}
