/*
 * Drives a shared, MEF-exported energy booster screen by relaying between bound commands and one
 * EnergyBoosterAgent. Init hooks the agent's events, so user commands only start work (Analyze,
 * Enable, Disable) and results come back through those events into the bound properties. While an
 * action runs, the refresh button is disabled and the app menu is locked through
 * MenuLockUnlockEvent. Picking the advanced profile only opens a dialog: OK applies it and
 * re-analyzes, and Cancel reverts to basic.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using System.Windows.Controls;
using SMCommon;
using System.ComponentModel.Composition;
using System.Windows.Input;
using talnenia.Infrastructure;
using talnenia.SDKModels;
using System.Linq;
using talnenia.Common.Settings;

namespace SystemMechanic.EnergyBooster.ViewModels
{
  [ PartCreationPolicy( CreationPolicy.Shared ), Export( typeof( EnergyBoosterViewModel ) ) ]
  public class EnergyBoosterViewModel : BindableBase
  {
    [ImportingConstructor]
    public EnergyBoosterViewModel( IEventAggregator eventAggregator )
    {
      _eventAggregator = null;
      _energyBoosterItemList = null;
      _analyzeAgent = null;
      _eventAggregator = eventAggregator;
      // OnViewLoadedEvent reads _analyzeAgent, which is only assigned further down in this
      // constructor.
      _eventAggregator.GetEvent<EnergyBoosterSelectedEvent>().Subscribe( OnViewLoadedEvent );
      // Init Commands
      ExitButtonCommand = new DelegateCommand( ExitClick );
      BoostEnergyCommand = new DelegateCommand( BoostEnergyClick );
      RefreshListCommand = new DelegateCommand( RefreshListClick );
      AdjustOkCommand = new DelegateCommand( AdjustOkClick );
      AdjustCancelCommand = new DelegateCommand( AdjustCancelClick );
      BasicProfileCommand = new DelegateCommand(SelectBasicProfile);
      AdvancedProfileCommand = new DelegateCommand(SelectAdvancedProfile);
      _energyBoosterItemList = new EnergyBoosterItemList( null );
      _analyzeAgent = new EnergyBoosterAgent();
      // This default is replaced with the agent's actual profile each time the view is selected;
      // AdvancedProfile is always its inverse.
      BasicProfile = true;
      // Init has to run after _analyzeAgent is created, because it attaches handlers to that
      // instance.
      Init();
    }

    #region Commands
    public ICommand ExitButtonCommand { get; set; }
    public ICommand BoostEnergyCommand { get; set; }
    public ICommand RefreshListCommand { get; set; }
    public ICommand AdjustOkCommand { get; set; }
    public ICommand AdjustCancelCommand { get; set; }
    public ICommand BasicProfileCommand { get; set; }
    public ICommand AdvancedProfileCommand{ get; set; }
    #endregion

    #region Events
    private void OnViewLoadedEvent( object pageId )
    {
      // The match ignores case under the current culture, and any other profile name, the advanced
      // one included, turns AdvancedProfile on before the fresh analysis.
      this.BasicProfile = _analyzeAgent.ProfileName.Equals(StringsDefinitionDictionary.DefaultBasicProfile, System.StringComparison.CurrentCultureIgnoreCase);
        
      _analyzeAgent.Analyze();
    }


    private void Init()
    {
        _analyzeAgent.ActionStarted += OnActionStarted;
        _analyzeAgent.ActionFinished += OnActionFinished;
        _analyzeAgent.ActionProgress += OnActionProgress;
        _analyzeAgent.ActionUpdate += OnActionUpdate;
    }

    private void OnActionStarted()
    {
        IsRefreshButtonEnabled = false;
        // Publishing true here is undone by publishing false in OnActionFinished, so the menu
        // stays locked for exactly the span of one agent action.
        _eventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(true);
        IsBoosting = true;
    }

    private void OnActionFinished()
    {
        IsRefreshButtonEnabled = true;
        _eventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(false);
        IsBoosting = false;
    }

    private void OnActionProgress(int progress)
    {
      CurrentProgress = progress;
    }

    private void OnActionUpdate()
    {
      ToolResultModel = _analyzeAgent.ToolResultModel;
      IsEnergyBoosted = _analyzeAgent.IsBoosted;
      // CanBoost has no setter or field, so its change is announced by hand after each update.
      OnPropertyChanged(() => CanBoost);
    }
    #endregion

    #region Command Methods
    private void RefreshListClick()
    {
      _analyzeAgent.Analyze();
    }
    
    private void BoostEnergyClick()
    {
      // Acts as a toggle: boosted turns it off, otherwise on, and the new IsEnergyBoosted value
      // arrives later through OnActionUpdate.
      if ( IsEnergyBoosted ) _analyzeAgent.Disable();
      else _analyzeAgent.Enable();
    }
    
    private void ExitClick()
    {
        // Leaving returns to the view shown before this one, whose selected event is raised again.
        AppContext.DisplayPreviousView();
    }



    private void AdjustOkClick()
    {
        ShowAdjustDialog = false;
        // BasicProfile is not touched here; it stays at whatever the profile binding already set.
        _analyzeAgent.ProfileName = StringsDefinitionDictionary.DefaultAdvanceProfile;
        _analyzeAgent.Analyze();
    }
    private void AdjustCancelClick()
    {
        ShowAdjustDialog = false;
        this.BasicProfile = true;
        // Unlike SelectBasicProfile, this reverts the profile name without re-running Analyze.
        _analyzeAgent.ProfileName = StringsDefinitionDictionary.DefaultBasicProfile;

    }

    private void SelectBasicProfile()
    {
        _analyzeAgent.ProfileName = StringsDefinitionDictionary.DefaultBasicProfile;
        _analyzeAgent.Analyze();
    }

    private void SelectAdvancedProfile()
    {
        // The agent's profile is not changed yet; that waits for AdjustOkClick.
        ShowAdjustDialog = true;
    }

    #endregion



    #region Properties
    public int CurrentProgress
    {
      get { return _currentProgress; }
      set { SetProperty( ref _currentProgress, value, StringsDefinitionDictionary.CurrentProgressProp ); }
    }

    public bool IsBoosting
    {
        get { return _isBoosting; }
        set { SetProperty(ref _isBoosting, value, StringsDefinitionDictionary.IsBoostingProp); }
    }

    public bool IsEnergyBoosted
    {
      get
      {
        return _isEnergyBoosted;
      }
      set
      {
        SetProperty( ref _isEnergyBoosted, value, StringsDefinitionDictionary.IsEnergyBoostedProp );
        // This raises the notification a second time, and it also fires when the value was
        // unchanged and SetProperty stayed silent.
        OnPropertyChanged(() => IsEnergyBoosted);
      }
    }

    public bool CanBoost
    {
      // Boosting is offered unless the excluded-services setting equals the All value.
      get { return !ToolData.EBExcludedServices.Equals( StringsDefinitionDictionary.All ); }
    }

    public EnergyBoosterResult ToolResultModel
    {
      get { return _toolResultModel; }
      set { SetProperty( ref _toolResultModel, value, StringsDefinitionDictionary.EnergyBoosterResultDataModel ); }
    }
    
    public bool ShowAdjustDialog
    {
        get
        {
            return _showAdjustDialog;
        }
        set
        {
            SetProperty(ref _showAdjustDialog, value, StringsDefinitionDictionary.ShowAdjustDialog);
        }
    }

    public bool BasicProfile
    {
        get
        {
            return _basicProfile;
        }
        set
        {
            SetProperty(ref _basicProfile, value, StringsDefinitionDictionary.BasicProfile);
        }
    }

    public bool AdvancedProfile
    {
        get
        {
            // Stores nothing of its own; setting it true sets BasicProfile false, and the change
            // notification comes only from BasicProfile's setter.
            return !this.BasicProfile;
        }

        set
        {
            this.BasicProfile = !value;
        }
    }

    public bool IsRefreshButtonEnabled
    {
        // Toggled false and true by OnActionStarted and OnActionFinished; it starts false until
        // the first action finishes.
        get { return _isRefreshEnabled; }
        set { SetProperty(ref _isRefreshEnabled, value, StringsDefinitionDictionary.IsRefreshButtonEnabled); }
    }
    #endregion
    #region Global Var
    IEventAggregator _eventAggregator;
    private int _currentProgress;
    private bool _isBoosting;
    private EnergyBoosterItemList _energyBoosterItemList;
    private bool _isEnergyBoosted;
    private EnergyBoosterAgent _analyzeAgent;
    private EnergyBoosterResult _toolResultModel;
    private bool _showAdjustDialog;
    private bool _basicProfile;
    bool _isRefreshEnabled;

    #endregion
  }
}
