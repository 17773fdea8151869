/*
 * Shows a hashtag roulette overlay in which free cells pop up hashtags taken from a shuffled stack
 * until a cell reports a match. The match is then shown in an award view, flown and scaled onto
 * the target hashtag view, and blinked, after which the overlay terminates and calls the finish
 * callback. Init splits unlocked hashtags not already on the selfie into relevant ones (available
 * for that selfie) and idle ones, and adds the matched hashtag to the relevant list. Stop replaces
 * the stack with a single matched item. The state moves from Spin to Stopped to ShowingAward, and
 * the fades and blink run on unscaled time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.Selfies;
using UnityEngine;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.UI
{
    public class HashtagsRouletteController : RectObject
    {
        /// <summary>
        /// The constructor makes matched imply relevant: CellItem(id, false, true) stores relevant
        /// as true.
        /// </summary>
        public struct CellItem
        {
            public HashtagId hashtagId;
            public bool relevant;
            public bool matched;

            public CellItem(HashtagId hashtagId, bool relevant, bool matched)
            {
                this.hashtagId = hashtagId;
                this.relevant = relevant || matched;
                this.matched = matched;
            }
        }
        
        public Image backgroundImage;
        public float bgAlpha;
        public ImageOffset imageOffset;
        public List<HashtagsRouletteCell> cells;
        public HashtagsRouletteAwardView awardViewPrefab;
        public SoundManager soundManager;
        public AudioClip loopMusic;
        public AudioSource audioSource;
        public float hashtagAppearVolume;
        public AudioClip hashtagAppearSFX;
        public float setHashtagVolume;
        public AudioClip setHashtagSFX;
        private AudioClip lastMusic;
        
        /// <summary>
        /// How many idle items go with each relevant item when the stack is built.
        /// </summary>
        public int idleBettwenRelevance = 5;
        public FadingLabel helpLabelView;

        public float showCellInterval = 0.1f;
        public float setHashtagAwardTime = 0.3f;

        private string selfieId;
        private HashtagId matchedHashtag;
        private RectTransform targetHashtagView;

        private List<HashtagId> relevanceHashtags;
        private List<HashtagId> idleHashtags;
        /// <summary>
        /// A stack, so the item pushed last in GenerateItemsStack is the first one shown.
        /// </summary>
        private Stack<CellItem> cellItems = new Stack<CellItem>();

        private enum RouletteState
        {
            Spin,
            Stopped,
            ShowingAward
        }

        private RouletteState rouletteState;
        
        public Action finishCallback;

        private HashtagsRouletteAwardView awardView;
        
        public void Init(HashtagId hashtagId, 
            string selfieId,
            RectTransform targetHashtagView,
            Action finishCallback)
        {
            helpLabelView.SetLabelText(LocalizationManager.GetTranslation("Selfie_Hashtags_Panel_MatchHashtags_Help_Label"));
            // Saved so OnCellMatched can switch back to the music that was playing before.
            lastMusic = soundManager.CurrentMusic;
            soundManager.SwitchMusic(loopMusic);
            
            matchedHashtag = hashtagId;
            this.selfieId = selfieId;
            this.targetHashtagView = targetHashtagView;
            this.finishCallback = finishCallback;

            relevanceHashtags = new List<HashtagId>();
            idleHashtags = new List<HashtagId>();
            List<int> unlockedHashtagPackIds = Hashtags.DataService.GetUnlockedHashtagPackIds();
            List<HashtagId> allHashtagIds = Hashtags.ConfigService.GetHashtags(unlockedHashtagPackIds);
            List<HashtagId> selfieHashtagIds = Selfies.DataService.GetHashtagsForSelfieData(Selfies.DataService.GetSelfieData(selfieId));
            List<HashtagId> availableHashtags = Selfies.ConfigService.GetAvailableHashtagsForSelfie(selfieId);

            foreach (HashtagId hashtag in allHashtagIds)
            {
                // Hashtags already on the selfie go into neither list.
                if (!selfieHashtagIds.Contains(hashtag))
                {
                    if (availableHashtags.Contains(hashtag))
                    {
                        relevanceHashtags.Add(hashtag);
                    }
                    else
                    {
                        idleHashtags.Add(hashtag);
                    }
                }
            }
            // Added after the loop whether or not the loop already added it, so the relevant list
            // is never empty when GenerateItemsStack runs.
            relevanceHashtags.Add(matchedHashtag);

            gameObject.SetActive(true);
            imageOffset.Reset();
            imageOffset.Resume();
            foreach (var cell in cells)
            {
                // Terminate removes these same handlers.
                cell.onCellMatched += OnCellMatched;
            }
            
            Spin(idleHashtags);
            helpLabelView.ShowDescription();
        }

        /// <summary>
        /// Has an effect only while spinning. Once stopped, GenerateItemsStack returns early, so
        /// after the matched item is popped the stack stays empty and later Stop calls from
        /// SpinProgress do nothing.
        /// </summary>
        public void Stop()
        {
            if (rouletteState == RouletteState.Spin)
            {
                cellItems.Clear();
                cellItems.Push(new CellItem(matchedHashtag, true, true));

                rouletteState = RouletteState.Stopped;
            }
        }

        /// <summary>
        /// The finish callback runs before the award view is destroyed and the object is hidden,
        /// and it is cleared so a second Terminate does not call it again.
        /// </summary>
        public void Terminate()
        {
            StopAllCoroutines();
            targetHashtagView = null;
            relevanceHashtags.Clear();
            idleHashtags.Clear();
            cellItems.Clear();
            imageOffset.Pause();
            foreach (var cell in cells)
            {
                cell.onCellMatched -= OnCellMatched;
            }
            
            if (finishCallback != null)
            {
                finishCallback();
                finishCallback = null;
            }

            if (awardView != null)
            {
                Destroy(awardView.gameObject);
                awardView = null;
            }
            gameObject.SetActive(false);
        }

        #region Роулетка

        private void Spin(List<HashtagId> hashtagIds)
        {
            // Cancels any earlier spin or fade before new ones start.
            StopAllCoroutines();
            rouletteState = RouletteState.Spin;

            StartCoroutine(SpinProgress(hashtagIds));
            StartCoroutine(ShowProgress());
        }

        /// <summary>
        /// Fades the background alpha from 0 to bgAlpha over setHashtagAwardTime; with 0.3 s and
        /// bgAlpha 0.6, the alpha is 0.3 at 0.15 s.
        /// </summary>
        private IEnumerator ShowProgress()
        {
            float timer = 0.0f;
            Color initialColor = new Color(backgroundImage.color.r, backgroundImage.color.g, backgroundImage.color.b, 0f);
            Color targetColor = new Color(initialColor.r, initialColor.g, initialColor.b, bgAlpha);

            while (true)
            {
                float progress = Mathf.Clamp01(timer / setHashtagAwardTime);
                backgroundImage.color = Color.Lerp(initialColor, targetColor, progress);

                // The color is set before this check, so the last frame applies the clamped
                // progress of 1 and leaves the exact target alpha.
                if (timer > setHashtagAwardTime)
                {
                    yield break;
                }
                yield return null;
                timer += Time.unscaledDeltaTime;
            }
        }

        private IEnumerator SpinProgress(List<HashtagId> hashtagIds)
        {
            while (true)
            {
                // WaitForSeconds follows scaled time, unlike the fades that use unscaled time.
                yield return new WaitForSeconds(showCellInterval);

                if (cellItems.Count == 0)
                {
                    GenerateItemsStack();
                }

                // Still empty only when the state is not Spin, because GenerateItemsStack then
                // returns without building anything.
                if (cellItems.Count == 0)
                {
                    Stop();
                    continue;
                }

                var cellItem = cellItems.Pop();

                List<HashtagsRouletteCell> freeCells = new List<HashtagsRouletteCell>();

                foreach (HashtagsRouletteCell cell in cells)
                {
                    if (!cell.IsBusy)
                    {
                        freeCells.Add(cell);
                    }
                }

                // If every cell is busy, the popped item goes back on the stack for the next turn.
                if (freeCells.Count > 0)
                {
                    // The int overload excludes the upper bound, so every free cell can be picked.
                    int index = UnityEngine.Random.Range(0, freeCells.Count);
                    freeCells[index].Show(cellItem);
                }
                else
                {
                    cellItems.Push(cellItem);
                }
            }
        }

        /// <summary>
        /// Shuffles both lists and rebuilds the stack. With 2 relevant, 3 idle and a value of 5, it
        /// pushes idle 0,1,2,0,1, then relevant A, then idle 0,1,2,0,1, then relevant B, so B pops
        /// first, followed by its five idle items and then A. Every group reuses idle indexes from
        /// 0, so the same first idle hashtags repeat until the next shuffle.
        /// </summary>
        private void GenerateItemsStack()
        {
            if (rouletteState != RouletteState.Spin)
            {
                return;
            }

            // Sorting by a fresh random key per element shuffles the list.
            relevanceHashtags = relevanceHashtags.OrderBy(x => UnityEngine.Random.value).ToList();
            idleHashtags = idleHashtags.OrderBy(x => UnityEngine.Random.value).ToList();

            cellItems = new Stack<CellItem>();

            foreach (var relevant in relevanceHashtags)
            {
                for (int i = 0; i < idleBettwenRelevance && idleHashtags.Count > 0; i++)
                {
                    // For each relevant hashtag, idleBettwenRelevance idle items are pushed below
                    // it, so the output runs 5 idle, 1 relevant when the value is 5. The i % Count
                    // wraps through a short idle list; an empty idle list pushes no idle items.
                    cellItems.Push(new CellItem(idleHashtags[i % idleHashtags.Count], false, false));
                }

                cellItems.Push(new CellItem(relevant, true, false));
            }
        }

        #endregion

        /// <summary>
        /// Raised by a cell. Ends the spin and the background fade-in, restores the saved music,
        /// and places the award view under this object; the award view passes back the rect that
        /// HideProgress animates.
        /// </summary>
        private void OnCellMatched(HashtagId id, RectTransform hashtagView)
        {
            StopAllCoroutines();
            rouletteState = RouletteState.ShowingAward;
            soundManager.SwitchMusic(lastMusic);
            if (hashtagAppearSFX != null)
            {
                audioSource.PlayOneShot(hashtagAppearSFX, hashtagAppearVolume);
            }
            
            awardView = Instantiate(awardViewPrefab, RectTransform);
            awardView.Show(id, selfieId, hashtagView, (awardHashtagView) => StartCoroutine(HideProgress(awardHashtagView)));
        }

        #region HideProgress

        /// <summary>
        /// Moves and scales the award onto the target while the background fades out. If the target
        /// is 100 wide and the award 200 wide with x scale 1, the x scale ends at 0.5. The target
        /// position is read each frame, so a moving target is followed.
        /// </summary>
        private IEnumerator HideProgress(RectTransform awardView)
        {
            float timer = 0.0f;
            Vector3 initialScale = awardView.localScale;
            // Uses targetHashtagView, which Init set and Terminate clears, so this must run before
            // Terminate.
            float scaleX = targetHashtagView.rect.width / awardView.rect.width;
            float scaleY = targetHashtagView.rect.height / awardView.rect.height;
            Vector3 targetScale = new Vector3(initialScale.x * scaleX, initialScale.y * scaleY, initialScale.z);

            Vector3 initialPosition = awardView.position;
            
            Color initialColor = backgroundImage.color;
            Color targetColor = new Color(initialColor.r, initialColor.g, initialColor.b, 0f);
            
            while (true)
            {
                float progress = Mathf.Clamp01(timer / setHashtagAwardTime);
                backgroundImage.color = Color.Lerp(initialColor, targetColor, progress);
                awardView.localScale = Vector3.Lerp(initialScale, targetScale, progress);
                awardView.position = Vector3.Lerp(initialPosition, targetHashtagView.position, progress);
                
                if (timer > setHashtagAwardTime)
                {
                    if (setHashtagSFX != null)
                    {
                        audioSource.PlayOneShot(setHashtagSFX, setHashtagVolume);
                    }
                    // The blink starts only after the move has reached its final frame.
                    StartCoroutine(HashtagBlinkProgress(awardView));
                    yield break;
                }
                yield return null;
                timer += Time.unscaledDeltaTime;
            }
        }

        private IEnumerator HashtagBlinkProgress(RectTransform awardView)
        {
            float timer = 0.0f;
            Vector3 initialScale = awardView.localScale;
            
            while (true)
            {
                float progress = Mathf.Clamp01(timer / setHashtagAwardTime);
                // Three pi over the run gives one and a half sine cycles. The linear fade damps
                // them, and 0.1 sets the peak; at progress 1/6 the extra scale is 1 × 5/6 × 0.1 ≈
                // 0.083 on x and y only.
                float sinArgInRadian = Mathf.PI * 3 * progress;
                float additionalScale = Mathf.Sin(sinArgInRadian) * Mathf.Lerp(1, 0, progress) * 0.1f;
                Vector3 addScale = new Vector3(additionalScale, additionalScale, 0);
                awardView.localScale = initialScale + addScale;
                
                if (timer > setHashtagAwardTime)
                {
                    // Restores the scale before destroying, then Terminate ends the roulette and
                    // calls the finish callback.
                    awardView.localScale = initialScale;
                    Destroy(awardView.gameObject);
                    Terminate();
                    yield break;
                }
                yield return null;
                timer += Time.unscaledDeltaTime;
            }
        }

        #endregion
    }
}
