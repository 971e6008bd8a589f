// Stand-in piece of the form's code-behind: the population and action-field methods that no src/ file holds (a later issue fills them).
using framework_business;

public partial class controls_surface_custom_SurgicalNotes_form
{
    private void PopulateSurfaceForm(oSurfaceItem _surfaceItem, bool isNew)
    {
    }

    private void PopulateSurfaceFormCustom(oSurfaceItem _surfaceItem, bool isNew)
    {
    }

    private void UpdateSurfaceActionFields(oSurfaceItem _surfaceItem)
    {
    }
}
