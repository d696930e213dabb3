/*
 * Makes a LineRenderer's texture appear to flow. Start tints the first material with m_LineColor,
 * then every 0.2 s flow moves its main texture offset further left.
 */
using UnityEngine;

public class flowLine : MonoBehaviour {

    public Color m_LineColor;

    Material m_Material;
    int ii = 0;
    float m_speed = 0.2f;
    float m_PiontHight = 7050;
	void Start () {
        LineRenderer renderer = gameObject.GetComponent<LineRenderer>();
        m_Material = renderer.materials[0];

        m_Material.color = m_LineColor;
       m_Material.SetColor("_SpecColor", m_LineColor);
       m_Material.SetColor("_MainColor", m_LineColor);
       m_Material.SetColor("_Emission", m_LineColor);

        InvokeRepeating("flow", 0, m_speed);
	}
	
     void flow() {
         ii ++;
        // The offset grows by -0.2 per tick, reaching -1.0 after the fifth call; m_speed serves as
        // both the interval and the step.
        m_Material.SetTextureOffset("_MainTex", new Vector2(ii * -m_speed, 0));
    }
}
