/*
 * Lets the user choose a player type from the values of Enums.EPlayerType and persists the
 * choice's Index as ISettingsService.CurrentPlayer. Init builds the list and preselects the entry
 * matching the stored value, SaveSettingsCommand writes the selection back and confirms with an
 * alert, and BackCommand pops this page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FreshMvvm;
using ObroZa.Helpers;
using ObroZa.Services.Settings;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class SettingsPageModel : FreshBasePageModel
    {
        private readonly ISettingsService _settingsService;
        private List<EnumValueDataAttribute> _ePlayerTypes;
        private EnumValueDataAttribute _selectedPlayerType;

        public List<EnumValueDataAttribute> EPlayerTypes
        {
            get
            {
                return _ePlayerTypes;
            }
            set
            {
                _ePlayerTypes = value;
            }
        }

        public EnumValueDataAttribute SelectedPlayerType
        {
            get
            {
                return _selectedPlayerType;
            }
            set
            {
                _selectedPlayerType = value;
            }
        }

        public SettingsPageModel(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            EPlayerTypes = EnumExtensions.ConvertEnumToList<Enums.EPlayerType>().ToList();
            // If no entry's Index equals CurrentPlayer, nothing is preselected and
            // SelectedPlayerType is null.
            SelectedPlayerType = EPlayerTypes.FirstOrDefault(a => a.Index == _settingsService.CurrentPlayer);
        }

        public Command SaveSettingsCommand
        {
            get
            {
                // Each read of the property builds a new Command instance.
                return new Command(async () =>
                {
                    // With nothing selected the stored setting is kept, but the saved alert still
                    // appears.
                    if (SelectedPlayerType != null)
                    {
                        _settingsService.CurrentPlayer = SelectedPlayerType.Index;
                    }

                    await CoreMethods.DisplayAlert(AppResources.Hint, AppResources.SettingsSaved, AppResources.Cancel);
                });
            }
        }

        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Arguments request a non-modal, animated pop.
                    await CoreMethods.PopPageModel(false, true);
                });
            }
        }
    }
}
