/*
 * One row of the agent list: it shows an agent's name and phone, and a click opens that agent in
 * the transfer form.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAgentItem : MonoBehaviour
{
    public Text txtName;
    public Text txtNumber;
    public Image imgBg;
    private MAgentItem data;

    public Color[] colors;


    public void Load(object[] obj)
    {
        data = (MAgentItem)obj[0];
        int pos = (int)obj[1];

        // Row 0 gets colors[0], row 1 gets colors[1], and row 2 gets colors[0] again.
        imgBg.color = colors[pos % 2 == 0 ? 0 : 1];

        txtName.text = data.userName;
        txtNumber.text = data.phoneNumber;

    }
    public void ButtonSelectAgent()
    {
        ((LTransferGO)UILayerController.Instance.GetLayer(UILayerKey.LTransferGO)).LoadData(data.userName);
    }
}
