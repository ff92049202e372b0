/*
 * UIComponent subtype that LoginController finds, opens and closes as its main window.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainWindow : UIComponent
{

}
