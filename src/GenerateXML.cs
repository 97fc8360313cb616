/*
 * Writes one placemark per shot around a single fixed point, spread evenly in heading, to a file
 * under Application.dataPath on start. Each run overwrites the file.
 */
using UnityEngine;
using System.IO;

public class GenerateXML : MonoBehaviour {

    string longitude = "6.152508720295125";
    string latitude = "48.69096964229856";
    string altitude = "0";
    string tilt = "40";
    string range = "85";

    int nbShot = 72;
    string text = string.Empty;
	// Use this for initialization
	void Start () {

        // The heading step is 360/nbShot, so 72 shots give 0°, 5° and so on up to 355°.
        for(int i = 0; i < nbShot;i++)
            text += "<Placemark>\n<name>" + i.ToString() + "</name>\n<LookAt>\n<longitude>" + longitude + "</longitude>\n<latitude>" + latitude + "</latitude>\n<altitude>" + altitude + "</altitude>\n<heading>" + ((360f/nbShot) * i).ToString() + "</heading>\n<tilt>" + tilt + "</tilt>\n<range>" + range + "</range>\n<gx:altitudeMode>relativeToSeaFloor</gx:altitudeMode>\n</LookAt>\n<styleUrl>#m_ylw-pushpin</styleUrl>\n<Point>\n<coordinates>" + longitude + "," + latitude + "," + altitude + "</coordinates>\n</Point>\n</Placemark>\n";
       
        System.IO.File.WriteAllText(Application.dataPath + "/GoogleEarthTagList.xml", text);
	}

}
