// Stand-in declaration of the Visio type library's Vis* enumerations (the Visio PIA is not on NuGet): only the members the add-in uses, with the public Visio constant values; a member marked "not known for sure" has a stand-in value, distinct within its row or group.
namespace Microsoft.Office.Interop.Visio
{
    public enum VisCellIndices
    {
        visCellFirst = 0,
        visXFormPinY = 1,
        visXFormFlipX = 7,

        visX = 0,
        visY = 1,

        visCnnctX = 0,
        visCnnctY = 1,
        visCnnctType = 4,
        visCnnctAutoGen = 5,

        visCustPropsValue = 0,
        visCustPropsPrompt = 1,
        visCustPropsFormat = 3,
        visCustPropsType = 5,
        visCustPropsInvis = 6,
        visCustPropsInvisible = 6, // not known for sure: taken as another name of visCustPropsInvis

        visUserValue = 0,

        visActionMenu = 0,
        visActionAction = 3,
        visActionChecked = 4,
        visActionReadOnly = 6,
        visActionInvisible = 7,
        visActionBeginGroup = 8,
        visActionSortKey = 11, // not known for sure
        visActionFlyoutChild = 12, // not known for sure

        visLockWidth = 0,
        visLockHeight = 1,
        visLockMoveX = 2,
        visLockMoveY = 3,
        visLockDelete = 5,
        visLockRotate = 8,
        visLockTextEdit = 11,

        visComment = 12, // not known for sure

        visEvtCellDblClick = 1,
        visEvtCellDrop = 3,
    }

    public enum VisCellVals
    {
        visPropTypeBool = 3,
    }

    public enum VisExistsFlags
    {
        visExistsAnywhere = 0,
        visExistsLocally = 1,
    }

    public enum VisOpenSaveArgs
    {
        visOpenMinimized = 16,
        visOpenHidden = 64,
        visOpenMacrosDisabled = 128,
        visSaveAsWS = 2,
    }

    public enum VisRowIndices
    {
        visRowLast = -2,
        visRowFirst = 0,
        visRowVertex = 1,
        visRowEvent = 5, // not known for sure
        visRowLock = 15,
        visRowMisc = 17,
    }

    public enum VisRowTags
    {
        visTagDefault = 0,
        visTagLineTo = 139,
        visTagCnnctPt = 153,
    }

    public enum VisSectionIndices
    {
        visSectionObject = 1,
        visSectionConnectionPts = 7,
        visSectionFirstComponent = 10,
        visSectionAction = 240,
        visSectionUser = 242,
        visSectionProp = 243,
    }

    public enum VisSelectArgs
    {
        visSelect = 2,
    }

    public enum VisSelectionTypes
    {
        visSelTypeEmpty = 0,
    }

    public enum VisSelectMode
    {
        visSelModeSkipSuper = 256, // not known for sure
    }

    public enum VisUnitCodes
    {
        visPageUnits = 63,
        visInches = 65,
    }

    public enum VisWindowFit
    {
        visFitPage = 1,
    }

    public enum VisWindowStates
    {
        visWSFloating = 1,
        visWSDockedRight = 8,
        visWSDockedBottom = 16,
        visWSMaximized = 32, // not known for sure
    }

    public enum VisWinTypes
    {
        visStencil = 2,
        visAnchorBarAddon = 10, // not known for sure
    }
}
