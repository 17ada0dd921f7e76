/*
 * Copies an AircraftInfo's image, description, name and spec into the panel's UI fields;
 * SpecHeader is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataPanelManager : MonoBehaviour
{
	public Image AircraftImage;
	public Text DescriptionText;
	public Text DescriptionHeader;
	public Text SpecText;
	public Text SpecHeader;
	
	public void DataPanelChange(AircraftInfo aircraft)
	{
		AircraftImage.sprite = aircraft.aircraftImage;
		DescriptionText.text = aircraft.description;
		DescriptionHeader.text = aircraft.aircraftName;
		SpecText.text = aircraft.spec;
	}
}
