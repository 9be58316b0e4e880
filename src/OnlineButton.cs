/*
 * Base for a singleton UI button that scales its first child in on each level refresh and out when
 * a level starts. Clicks reach the subclass's OnClick only while shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Animatronic;

[RequireComponent(typeof(Button))]
public abstract class OnlineButton<T> : Singleton<T> where T : OnlineButton<T> {

  protected Button button;
  Image image;
  [SerializeField] Color offColor;
  [SerializeField] Color onColor;
  Value timer;
  Transform child;
  bool visible;
  protected abstract void OnClick();

  protected override void Awake() {
    base.Awake();
    button = GetComponent<Button>();
    button.onClick.AddListener(_OnClick);
    image = transform.GetChild(0).GetComponent<Image>();
    timer = new Value(2.0f, Value.LerpType.MagicalSinus, OnScaleChanged);
    child = transform.GetChild(0);
    // Starts non-interactive with offColor until a subclass calls SetEnabled.
    SetDisabled();
  }

  void _OnClick() {
    // SetEnabled alone can leave the button clickable while hidden or shrinking, so visibility
    // also gates clicks.
    if (visible)
      OnClick();
  }

  protected void SetEnabled() {
    button.enabled = true;
    image.color = onColor;
  }
  protected void SetDisabled() {
    button.enabled = false;
    image.color = offColor;
  }

  protected override void OnRefresh(Level level) {
    timer.PlayForward(false);
    visible = true;
  }

  protected override void OnLevelStarted() {
    // Skips replaying the shrink when already hidden.
    if (!visible)
      return;
    visible = false;
    timer.PlayBackward(false);
  }

  void OnScaleChanged(float s) {
    // Unity's null check also catches a destroyed child.
    if (!child)
      return;
    child.localScale = new Vector3(s, s, s);
  }
}
