/*
 * When clicked, shows both dropdowns' selected indexes, or an error message while the placeholder
 * dropdown's value is -1 or less.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text;

    [SerializeField]
    private TMP_Dropdown dropdownWithoutPlaceholder, dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        text.text = dropdownWithPlaceholder.value > -1
          ? "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value

          : "Error: Please make a selection";
    }
}
