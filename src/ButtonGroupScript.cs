using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonGroupScript : MonoBehaviour
{
    [SerializeField] private Color defaultColor = Color.white;
    [SerializeField] private Color selectedColor = Color.black;
    [SerializeField] public List<Button> buttons;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void clickButton(Button _button)
    {
        foreach (Button b in buttons)
        {
            if (b == _button)
            {
                b.image.color = selectedColor;
            }
            else
            {
                b.image.color = defaultColor;
            }
        }
    }
    private void OnEnable()
    {
        foreach (Button b in buttons)
        {
            b.image.color = defaultColor;
        }
    }
}
