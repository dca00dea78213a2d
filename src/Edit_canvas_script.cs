/*
 * Drives the level editor's UI panel: it highlights which object type is picked for placing,
 * switches between drawing and erasing, and flips between editing and play-testing. Every choice
 * is forwarded to the Edit_boxes component, which does the actual placing, spawning and saving.
 * Button highlights follow a fixed scheme: the selected button gets a green tint at alpha 0.4 and
 * the others plain white at 0.15.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Edit_canvas_script : MonoBehaviour {

    public GameObject[] editModeObjects;
    public GameObject[] editModeButton_obj;
    public Edit_boxes edit_boxes_script;

    Color color_yes;
    Color color_no;
    Color drawErase_yes;
    Color drawErase_no;

    string editObject = "Obstacle";

    float alpha_yes = 0.4f;
    float alpha_no = 0.15f;

    public Image drawButton_img;
    public Image eraseButton_img;

	// Use this for initialization
	void Start () {
        color_yes = new Color(0.4f,1f,0.4f,alpha_yes);
        color_no = new Color(1f, 1f, 1f, alpha_no);

        // The draw and erase buttons use a stronger highlight, alpha 0.8, because they act as a
        // separate two-way switch.
        drawErase_yes = new Color(1f, 1f, 1f, alpha_yes * 2f);
        drawErase_no = new Color(1f, 1f, 1f, alpha_no);

        foreach (GameObject g in editModeObjects)
        {
            g.SetActive(true);
        }

        int count = 0;
        foreach(GameObject g in editModeButton_obj)
        {
            g.GetComponent<Image>().color = color_no;
            g.GetComponent<Button>().onClick.AddListener(ChooseEditMode);
            // The starting highlight goes to any button whose name contains the default
            // "Obstacle".
            if (g.name.Contains(editObject))
            {
                g.GetComponent<Image>().color = color_yes;
            }
            count++;
        }

        Set_Draw_or_Erase(true);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void EditButton()
    {
        // The first edit-mode object stands for the whole group. If it is visible, the editor UI
        // is hidden and the placed objects are spawned for testing; otherwise the UI comes back
        // and the spawned objects are removed.
        if (editModeObjects[0].activeInHierarchy)
        {
            foreach (GameObject g in editModeObjects)
            {
                g.SetActive(false);
            }

            edit_boxes_script.InstantiateObjects();
        }
        else
        {
            foreach (GameObject g in editModeObjects)
            {
                g.SetActive(true);
            }

            edit_boxes_script.DeleteObjects();
        }
    }

    public void ChooseEditMode()
    {
        foreach (GameObject g in editModeButton_obj)
        {
            g.GetComponent<Image>().color = color_no;
        }
        // The clicked button is the event system's current selection. Its GameObject name becomes
        // the edit mode that GetEditModeName returns, so button names must match what Edit_boxes
        // expects.
        editObject = EventSystem.current.currentSelectedGameObject.name;
        EventSystem.current.currentSelectedGameObject.GetComponent<Image>().color = color_yes;
    }

    public string GetEditModeName()
    {
        return editObject;

    }

    public void Set_Draw_or_Erase(bool arg)
    {
        if (arg)
        {
            drawButton_img.color = drawErase_yes;
            eraseButton_img.color = drawErase_no;
        }
        else
        {
            drawButton_img.color = drawErase_no;
            eraseButton_img.color = drawErase_yes;
        }

        // Edit_boxes is told after the highlight changes, so the UI and the editor's state stay in
        // step.
        edit_boxes_script.Set_Draw_or_Erase(arg);
    }

    public void BackToStartMenu()
    {
        // The lists are saved before the scene loads, because loading the new scene tears down
        // this editor.
        edit_boxes_script.SaveLists();
        SceneManager.LoadScene("Editor_SelectionArea");
    }
}
