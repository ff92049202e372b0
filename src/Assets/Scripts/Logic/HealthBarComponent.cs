/*
 * Drives a slider bar with a flag image, a name, a club label and a timed message line. Init()
 * makes the labels fully transparent, hides the slider fill and clears the message. Init with a
 * flag and name loads the flag sprite, enables the flag and name fields and hides the club label.
 * MaxValue and Value pass straight through to the slider.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using DG.Tweening.Core;

public class HealthBarComponent : MonoBehaviour
{    
    public Slider slider;
    public GameObject fillArea;
    public Image flag;
    public Text nameTextField;
    public Text club;
    public Text messageField;
    string _flagID = string.Empty, _name = string.Empty;

    public float MaxValue
    {
        get
        {
            return slider.maxValue;
        }

        set
        {
            slider.maxValue = value;
        }
    }

    public float Value
    {
        get
        {
            return slider.value;
        }

        set
        {            
            slider.value = value;
        }
    }    

    public void Init()
    {
        Color clearWhite = new Color(1, 1, 1, 0);
        club.color = nameTextField.color = flag.color = clearWhite;
        slider.fillRect.gameObject.SetActive(false);
        Message = string.Empty;
    }

    public void Init(Country flag, string name)
    {
        // The country's enum name is lowercased and routed through the string overload.
        Init(flag.ToString().ToLower(), name);
    }

    public void Init(string flag, string name)
    {
        Flag = flag;
        this.Name = name;
        this.flag.enabled = nameTextField.enabled = true;
        this.club.enabled = false;
        this.Message = string.Empty;
    }

    public string Flag
    {
        get
        {
            return _flagID;
        }

        set
        {
            // For value "FR" the Resources path and the stored Flag both become "Flags/fr", so the
            // getter returns the path rather than the value passed in.
            string s = "Flags/" + value.ToLower();            
            flag.sprite = Resources.Load<Sprite>(s);
            flag.name = _flagID = s;
        }
    }

    public string Message
    {
        set
        {
            // Killing running tweens first stops an earlier message's delayed fade-out from hiding
            // this one. Each message fades in over 0.3 s and then fades out over 0.3 s after a 3 s
            // delay.
            messageField.DOKill();
            messageField.color = new Color(messageField.color.r, messageField.color.g, messageField.color.b, 0);
            messageField.text = value;
            messageField.DOFade(1, 0.3f);
            messageField.DOFade(0, 0.3f).SetDelay(3);            
        }
    }

    public string Name
    {
        get
        {
            return _name;
        }

        set
        {
            nameTextField.text = value;
            _name = nameTextField.name = value;
        }
    }

    void LateUpdate()
    {
       
    }    
}
