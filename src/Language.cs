/*
 * Plain data holders: a Chinese and English string pair, plus TestJson.
 */
using System.Numerics;
using UnityEngine; 
using UnityEngine.UI;
using DG.Tweening;

public class Language  
{
    public string Chinese;
    public string English;
    
}
public class TestJson  
{
    public string testz;

}
