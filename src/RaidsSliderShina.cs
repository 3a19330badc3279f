/*
 * Shows a raid count read from DataPort as text, then fills the first slider by how far that
 * stored count exceeds a given current number.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaidsSliderShina : MonoBehaviour
{
	[SerializeField]
	private Slider[]        m_SliderArr;
	[SerializeField]
	private Text            m_SliderText;

    private int raidsNum;

	public void Show(int currentNum,int maxNum)
	{
        raidsNum = DataPort.raids.userRaids.raidsNum;
        gameObject.SetActive(true);
        m_SliderText.text = raidsNum.ToString();
    }

	public void UpdateSlider(int curNum,int maxNum)
	{
        int leftNum = 0;
        if (raidsNum > curNum)
        {
            leftNum = raidsNum - curNum;
        }
        // For example, a stored count of 5, a current of 2, a max of 10 and a slider max of 1 give
        // 0.3.
        m_SliderArr[0].value = m_SliderArr[0].maxValue * leftNum / maxNum;
	}

	public void Close()
	{
		gameObject.SetActive(false);
    }
}
