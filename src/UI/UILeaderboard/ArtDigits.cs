/*
 * Draws an integer as a centered row of digit sprites named num_ plus each character. Sprites are
 * created on demand, reused on later calls and hidden when the new number has fewer characters.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArtDigits : MonoBehaviour
{
    public enum EAlign
    {
        Middle,
    }

    public enum EEffect
    {
        None,
    }

    private const float DIGIT_WIDTH = 24f;
    private List<UISprite> m_digits = new List<UISprite>();

    public void SetValueEffect(int value, EAlign align, EEffect effect)
    {
        string text = value.ToString();
        // Centers the row on zero: three digits of width 24 start at -24, giving -24, 0 and 24.
        float left = -DIGIT_WIDTH * (text.Length - 1) / 2;
        for (int i = 0; i < text.Length; i++)
        {
            // The pool grows by one sprite only when the index reaches its size.
            if (i == m_digits.Count)
            {
                GameObject go = new GameObject("Digit" + i);
                go.transform.parent = transform;
                m_digits.Add(go.AddComponent<UISprite>());
            }
            m_digits[i].gameObject.SetActive(true);
            // Digit '7' gives num_7; a minus sign gives num_-.
            m_digits[i].spriteName = "num_" + text[i];
            m_digits[i].transform.localPosition = new Vector3(left + DIGIT_WIDTH * i, 0, 0);
        }
        for (int i = text.Length; i < m_digits.Count; i++)
            m_digits[i].gameObject.SetActive(false);
    }
}
