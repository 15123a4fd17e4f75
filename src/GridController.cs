using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The played level's grid, read from the current field.
/// </summary>
public class GridController : MonoBehaviour {

	public static GridController instance;
	public Grid levelGrid;

	void Awake () {
		instance = this;
		Field field = FieldsData.instance.fieldList[PlayerData.currentLevel];
		XmlSerializer serializer = new XmlSerializer(typeof(Grid));
		levelGrid = (Grid)serializer.Deserialize(new StringReader(field.gridXml));
	}

	void Start () {
		Utilities.AdjustOrthographicCamera(levelGrid);
	}
}
