/*
 * Shows a data-bound value in a UI Text, formatted with the current language's culture and
 * optionally colored from a second binding. Start builds the bindings, subscribes to language
 * changes and registers the bindings with the data context found from the transform; OnDestroy
 * undoes both. Values arrive through the write-only Text property, pass through SetText, and are
 * formatted again by OnLocalize whenever the language changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Gravity.DataBinding;


[RequireComponent(typeof(Text))]
public class CultureTextBinder : MonoBehaviour
{
    public string textSourcePath;
    public string textFormatString;
    public string colorSourcePath;

    private Text target;

    /// <summary>
    /// Kept apart from bindingList so OnLocalize can refresh the text without touching the color
    /// binding.
    /// </summary>
    private Binding textBinding;

    private List<IBinding> bindingList;

    private IDataContext dataContext;

    /// <summary>
    /// The text binding targets this property by the name "Text", so renaming it breaks the
    /// binding; there is no getter.
    /// </summary>
    public object Text
    {
        set { SetText(value); }
    }

    private void Start()
    {
        CreateBinding();

        // The subscription is made before the data-context lookup, so it exists even when the
        // lookup fails, and OnDestroy removes it in either case.
        HoleBall.Localization.Instance.LanguageChanged += OnLocalize;

        dataContext = BindingUtility.FindDataContext(transform);

        if (dataContext == null)
        {
            Debug.LogError("Failed to find DataContext", gameObject);
            return;
        }

        dataContext.AddBinding(bindingList);
    }

    private void OnDestroy()
    {
        HoleBall.Localization.Instance.LanguageChanged -= OnLocalize;

        if (dataContext != null)
        {
            dataContext.RemoveBinding(bindingList);
        }
    }

    private void CreateBinding()
    {
        target = GetComponent<Text>();

        bindingList = new List<IBinding>();

        // The text binding writes to this component rather than to target.text, so every value
        // goes through SetText's formatting.
        textBinding = new Binding(textSourcePath, this, "Text");
        bindingList.Add(textBinding);

        // The color binding is optional and writes straight to the Text component's color, with no
        // formatting step.
        if (!string.IsNullOrEmpty(colorSourcePath))
        {
            Binding colorBinding = new Binding(colorSourcePath, target, "color");
            bindingList.Add(colorBinding);
        }
    }

    private void SetText(object value)
    {
        // A null value with no format clears the text; with a format string, null is still passed
        // to string.Format.
        if (string.IsNullOrEmpty(textFormatString) && value == null)
        {
            target.text = null;
            return;
        }

        // Numbers and dates follow the chosen language, e.g. 1234.5 with "{0:N1}" reads 1,234.5 in
        // English and 1 234,5 in French.
        string format = string.IsNullOrEmpty(textFormatString) ? "{0}" : textFormatString;
        target.text = string.Format(HoleBall.Localization.Instance.CurrentCulture, format, value);
    }

    private void OnLocalize()
    {
        // UpdateTarget pushes the current source value again, so SetText reformats it with the new
        // culture.
        if (!textBinding.IsBound)
        {
            return;
        }

        textBinding.UpdateTarget();
    }
}
