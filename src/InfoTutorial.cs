/*
 * One tutorial page, holding an image name and a description code.
 */
using UnityEngine;

public class InfoTutorial : InfoBase
{
    public string image;
    public int desc_code;
}
