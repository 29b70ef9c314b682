using UnityEngine;

public class InsidePin : MonoBehaviour
{
    private void Awake()
    {
      this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 0);
      // Sets the pin sprite to white with partial alpha from an 8-digit hex string.
      this.GetComponentInChildren<SpriteRenderer>().color = hexToColor("FFFFFF85"); 
    }
        public Color hexToColor(string hex)
  {
      hex = hex.Replace ("0x", "");//in case the string is formatted 0xFFFFFF
      hex = hex.Replace ("#", "");//in case the string is formatted #FFFFFF
      byte a = 255;//assume fully visible unless specified in hex
      // Expects at least 6 hex digits after the prefix is removed; shorter strings throw from
      // Substring.
      byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
      byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
      byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
      //Only use alpha if the string has enough characters
      if(hex.Length == 8){
          a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
      }
      return new Color32(r,g,b,a);
  }
}
