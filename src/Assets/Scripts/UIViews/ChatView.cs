/*
 * View that moves the lobby camera toward the blackboard when opened, then runs the normal view
 * fade-in.
 */
using UnityEngine;

public class ChatView : UIView
{
    public GameObject blackBoard;
    private LobbyController m_lobbyController;
    private float offsetY = .5f;
    public override DG.Tweening.Tweener Open()
    {
        // The target sits 1.6 units from the board along its negative forward axis.
        var cameraGoal = blackBoard.transform.position - blackBoard.transform.forward * 1.6f;
        if (m_lobbyController == null)
        {
            m_lobbyController = GetComponentInParent<LobbyController>();
        }
        m_lobbyController.LobbyCamera.TweenTo(cameraGoal, -blackBoard.transform.forward, 2);
        return base.Open();
    }
}
