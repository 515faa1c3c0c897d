// Which tutorial is under way: the first-run one (siege battle, then the lobby) until the lobby
// tutorial marks "Claer_Tutorial"; then the exam dungeon one until an exam stage is cleared.
public static class csTutorialManager
{
    public enum EnableTutoralState
    {
        EnableTutoralState_None,
        EnableTutoralState_InGame,
        EnableTutoralState_Exam
    }

    private static readonly string[] EXAM_TYPES = { "Book", "Mimic", "Another" };

    public static EnableTutoralState CheckTutorialState()
    {
        if (csPlayerSecure.GetInstance().GetString("Claer_Tutorial") != "Y")
            return EnableTutoralState.EnableTutoralState_InGame;

        foreach (string examType in EXAM_TYPES)
        {
            if (csCashItemInfoManager.GetInstance().GetItemCount("Current_Best_Stage_Eaxm_" + examType) > 0)
                return EnableTutoralState.EnableTutoralState_None;
        }
        return EnableTutoralState.EnableTutoralState_Exam;
    }
}
