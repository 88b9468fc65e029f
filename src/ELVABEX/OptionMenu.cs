/*
 * Settings menu that fills the resolution and language dropdowns in Start and applies the player's
 * choices. The resolution dropdown lists only the sizes from a fixed allow-list that the display
 * reports, in allow-list order. SetResolution rebuilds the same list from the resolutions cached
 * in Start to map a dropdown index back to a size, so Start must have run first. Language choices
 * map to localization codes by their index in languageList. The volume, quality and fullscreen
 * setters pass their values straight through.
 */
using Pixelplacement;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX
{
    public class OptionMenu : MonoBehaviour
    {
        public Dropdown ResoluitionDropdown;
        public Dropdown LanguageDropdown;
        private Resolution[] resolutions;

        /// <summary>
        /// Entry order must match the dropdown options added in Start, because OnLanguageChanged
        /// uses the selected index directly.
        /// </summary>
        private readonly List<(string DisplayName, string LangCode)> languageList = new()
        {
            ("中文", "Chinese"),
            ("English", "English"),
            ("Português", "Portuguese"),
            ("Русский", "Russian"),
            ("Deutsch", "German"),
            ("Polski", "Polish"),
            ("Türkmen", "Turkmen"),
        };

        private void Start()
        {
            List<(int, int)> allowedResolutions = new()
            {
                (1280, 720), (1280, 800), (1920, 1080), (1920, 1200),
                (2560, 1440), (2560, 1600), (3840, 2160)
            };

            resolutions = Screen.resolutions;

            // Handlers are removed before the value is set and added back afterwards, so setting
            // the initial value below does not call SetResolution.
            ResoluitionDropdown.onValueChanged.RemoveAllListeners();
            ResoluitionDropdown.ClearOptions();

            // Distinct collapses entries that differ only in refresh rate, so 1920x1080 at 60 Hz
            // and at 144 Hz become a single (1920, 1080).
            var availableResolutions = resolutions.Select(r => (r.width, r.height))
                .Distinct()
                .Where(r => allowedResolutions.Contains(r))
                .ToList();

            // Filtering the allow-list instead of the display list keeps the order from smallest
            // to largest, so index i names the same size here and in SetResolution.
            var filteredResolutions = allowedResolutions.Where(r => availableResolutions.Contains(r)).ToList();

            List<string> options = filteredResolutions.Select(r => $"{r.Item1} x {r.Item2}").ToList();

            // Stays 0, the first listed size, when the current resolution is not in the list.
            int currentResIndex = 0;
            for (int i = 0; i < filteredResolutions.Count; i++)
            {
                if (filteredResolutions[i].Item1 == Screen.currentResolution.width &&
                    filteredResolutions[i].Item2 == Screen.currentResolution.height)
                {
                    currentResIndex = i;
                }
            }

            ResoluitionDropdown.AddOptions(options);
            ResoluitionDropdown.value = currentResIndex;
            ResoluitionDropdown.RefreshShownValue();

            ResoluitionDropdown.onValueChanged.AddListener(SetResolution);

            // Language dropdown setup
            if (LanguageDropdown != null)
            {
                LanguageDropdown.onValueChanged.RemoveAllListeners();
                LanguageDropdown.ClearOptions();
                LanguageDropdown.AddOptions(languageList.Select(l => l.DisplayName).ToList());

                string currentLang = I2.Loc.LocalizationManager.CurrentLanguage;
                int langIndex = languageList.FindIndex(l => l.LangCode == currentLang);
                // An unrecognised current language falls back to the first entry.
                if (langIndex < 0)
                {
                    langIndex = 0;
                }

                LanguageDropdown.value = langIndex;
                LanguageDropdown.RefreshShownValue();
                LanguageDropdown.onValueChanged.AddListener(OnLanguageChanged);
            }
        }

        private void OnLanguageChanged(int index)
        {
            if (index >= 0 && index < languageList.Count)
            {
                I2.Loc.LocalizationManager.CurrentLanguage = languageList[index].LangCode;
            }
        }

        /// <summary>
        /// One slider value drives both the music and the effects source; AudioSource.volume works
        /// in the 0 to 1 range.
        /// </summary>
        public void SetVolumn(float volumn)
        {
            var bgmSource = Singleton<SoundManager>.Instance.GetMusicSource();
            if (bgmSource != null)
            {
                bgmSource.volume = volumn;
            }

            var sfxSource = Singleton<SoundManager>.Instance.GetSfxSource();
            if (sfxSource != null)
            {
                sfxSource.volume = volumn;
            }
        }

        public void SaveVolume()
        {
            // Saves the volume of the AudioSource on the SoundManager object under
            // "GameMusicVolume" in "elvabex.opt.es3".
            var audio = Singleton<SoundManager>.Instance.GetComponent<AudioSource>();
            if (audio != null)
            {
                ES3.Save("GameMusicVolume", audio.volume, "elvabex.opt.es3");
            }
        }

        public void SetGraphic(int qualityIndex)
        {
            QualitySettings.SetQualityLevel(qualityIndex);
        }

        public void SetFullScreen(bool isFullscreen)
        {
            Screen.fullScreen = isFullscreen;
        }

        /// <summary>
        /// Repeats Start's filtering over the cached array so the index maps to the same size.
        /// Out-of-range indexes are ignored, and the current fullscreen state is kept.
        /// </summary>
        public void SetResolution(int resoluitonIndex)
        {
            List<(int, int)> allowedResolutions = new()
            {
                (1280, 720), (1280, 800), (1920, 1080), (1920, 1200),
                (2560, 1440), (2560, 1600), (3840, 2160)
            };

            var availableResolutions = resolutions.Select(r => (r.width, r.height))
                .Distinct()
                .Where(r => allowedResolutions.Contains(r))
                .ToList();

            var filteredResolutions = allowedResolutions.Where(r => availableResolutions.Contains(r)).ToList();

            if (resoluitonIndex >= 0 && resoluitonIndex < filteredResolutions.Count)
            {
                var r = filteredResolutions[resoluitonIndex];
                Screen.SetResolution(r.Item1, r.Item2, Screen.fullScreen);
            }
        }
    }
}
