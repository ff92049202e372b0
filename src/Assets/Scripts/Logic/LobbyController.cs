/*
 * Lobby screen controller. Awake gathers the fader, the character circle, the main camera's lobby
 * component, the parent canvas and every UIView below it, closing each view, and subscribes to the
 * view change buttons. Start opens FirstRun when no country is set and Main otherwise. Button
 * clicks go through SwitchView, which closes the tracked view before opening the new one.
 */
using UnityEngine;

public class LobbyController : MonoBehaviour
{
	Canvas m_canvas;
	CameraLobby m_lobbyCam;
	CharactersCircle m_charactersCircle;

	Fader m_fader;

	UIView[] m_views;
	ChooseView m_chooseView;
	MainMenuView m_mainMenuView;

	UIView m_currentOpenedView;	
	ViewChangeButton[] m_viewChangeButtons;

	public GameObject[] Characters
    {
        get
        {
            return m_charactersCircle.characters;            
        }
    }

	public Canvas Canvas
	{
		get
		{
			return m_canvas;
		}
	}

	public CameraLobby LobbyCamera
	{
		get
		{
			return m_lobbyCam;
		}
	}

	public Fader Fader
	{
		get
		{
			return m_fader;
		}
	}

	void Awake()
	{
		m_fader = GetComponentInChildren<Fader>(true);
		m_charactersCircle = FindObjectOfType<CharactersCircle>();
		m_lobbyCam = Camera.main.GetComponent<CameraLobby>();		
		m_canvas = GetComponentInParent<Canvas>();		
		
		m_viewChangeButtons = GetComponentsInChildren<ViewChangeButton>();
		for(int i = 0; i < m_viewChangeButtons.Length; i++)
		{
			m_viewChangeButtons[i].OnButtonClick += OnViewChangeButtonClick;
		}
	
		GatherViews();
	}

	// Use this for initialization
	void Start ()
	{
		// The login and guest paths open this popup before loading a scene, so it is closed here
		// once the lobby starts.
		PopupController.instance.GetPopup<PopupConnecting>().Close(false);
		if (GameData.Country == Country.Undefined)
		{
			SwitchView(ViewName.FirstRun);
		}
		else
		{
			SwitchView(ViewName.Main);
		}
	}

	void GatherViews()
	{
		// Passing true includes inactive children, so views that are disabled in the scene are
		// still found.
		m_views = GetComponentsInChildren<UIView>(true);
		for(int i = 0; i < m_views.Length; i++)
		{
			m_views[i].Close(true);
			switch(m_views[i].viewName)
			{
				case ViewName.ChooseCharacter:						
					m_chooseView = m_views[i] as ChooseView;						
					break;
				case ViewName.Main:					
					break;			
			}
		}
	}

	void OnViewChangeButtonClick(ViewName value)
	{			
		if (value == ViewName.Fight)
		{
			// Fight starts a connection before its view is opened.
			GameController.instance.Connect();
		}
		SwitchView (value);
	}

	public void SwitchView(ViewName viewName)	
	{		
		// Linear search by viewName. An unknown name leaves the current view open. Picking the
		// current view again closes it and then reopens it.
		for(int i = 0; i < m_views.Length; i++)
		{
			if(m_views[i].viewName == viewName)
			{				
				if(m_currentOpenedView != null)
				{
					m_currentOpenedView.Close(false);
				}
				m_currentOpenedView = m_views[i];
				m_currentOpenedView.Open();				
				break;
			}
		}				
	}
}
