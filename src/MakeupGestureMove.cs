using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MakeupGestureMove : MonoBehaviour
{
    [SerializeField]
    private Sprite[] m_Sprites;
    [SerializeField]
    private float m_Time = 0.2f;

    public Vector3 m_ToPos;
    private Image m_Image;
    private Coroutine hand;
    private Vector3 oriPos;

    void Start()
    {
        m_Image = GetComponent<Image>();
        oriPos = this.transform.position;
    }


	void Update ()
    {
	
	}



    /// <summary>
    /// Optional 5 s delay, then repeats forever: three rounds of sprite frames, each followed by a
    /// 0.5 s move to m_ToPos, a hide and a jump back, then a 5 s pause. One round lasts sprites ×
    /// m_Time + 0.9 s, so four sprites at 0.2 s give 1.7 s.
    /// </summary>
    IEnumerator PlayAnimation(bool _yield = false )
    {
        if (_yield)
        {
            yield return new WaitForSeconds(5F);
        }
        oriPos = this.transform.position;
        while (true)
        {
            int count = 3;
            while(count > 0)
            {
                m_Image.enabled = true;
                for (int i = 0; i < m_Sprites.Length; i++)
                {
                    m_Image.sprite = m_Sprites[i];
                    yield return new WaitForSeconds(m_Time);
                }
                LeanTween.move(this.gameObject, m_ToPos, 0.5f);
                yield return new WaitForSeconds(0.7f);
                m_Image.enabled = false;
                this.transform.position = oriPos;
                yield return new WaitForSeconds(0.2f);
                count--;
            }
            yield return new WaitForSeconds(5F);
        }
    }

    public void StartGesture(bool _yield = false)
    {
        // Stops the previous run and its move, and puts the hand back, so only one loop drives
        // the hand and the new run starts from its origin.
        if(hand != null)
        {
            StopCoroutine(hand);
            LeanTween.cancel(this.gameObject);
            this.transform.position = oriPos;
        }
      hand =  StartCoroutine(PlayAnimation(_yield));
    } 

    public void stop()
    {
        // oriPos is the start recorded by the latest run that got past its delay, or the hand's
        // place at Start if none has.
        this.transform.position = oriPos;
        m_Image.enabled = false;
        StopCoroutine(hand);
        LeanTween.cancel(this.gameObject);
    }
}
