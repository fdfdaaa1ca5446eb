using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared static helpers: saved integers, flipper and force maths, score multiplier steps, sort
/// orders of sprites and particles. The GameObject and List helpers also serve as extensions.
/// </summary>
public static class HelperMethods {
    #region Saved values
    /// <summary>
    /// Reads a saved integer, or defaultValue when the key was never written.
    /// </summary>
    public static int GetInt(string key, int defaultValue) {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    /// <summary>
    /// Writes a saved integer; it outlives the session like every other PlayerPrefs value.
    /// </summary>
    public static void SetInt(string key, int value) {
        PlayerPrefs.SetInt(key, value);
    }
    #endregion

    #region Frame rate
    /// <summary>
    /// Frames per second the game asks the device for. Phones default to 30, which makes the ball
    /// visibly stutter.
    /// </summary>
    private const int TargetFramerate = 60;

    public static void SetTargetFramerate() {
        Application.targetFrameRate = TargetFramerate;
    }
    #endregion

    #region Interpolation
    /// <summary>
    /// Where value sits between min and max, from 0 at min to 1 at max, clamped to that range.
    /// Example: min 0, max 20, value 5 gives 0.25. Equal bounds give 0.
    /// </summary>
    public static float GetInterpolatedPercentage(float min, float max, float value) {
        if (max.Equals(min)) {
            return 0f;
        }

        return Mathf.Clamp01((value - min) / (max - min));
    }

    /// <summary>
    /// How far point lies along the segment from start to end, projected on it: 0 at start, 1 at
    /// end, clamped. The flipper uses it with its pivot and tip to know where the ball was struck.
    /// </summary>
    public static float GetInterpolatedPercentage(Vector3 start, Vector3 end, Vector3 point) {
        Vector3 segment = end - start;
        float lengthSquared = Vector3.Dot(segment, segment);

        if (lengthSquared.Equals(0f)) {
            return 0f;
        }

        return Mathf.Clamp01(Vector3.Dot(point - start, segment) / lengthSquared);
    }
    #endregion

    #region Forces
    /// <summary>
    /// The launch a flipper gives at a point of its length: tangency 0 is the pivot (top), 1 the
    /// tip. The angle runs from AngleAtTop to AngleAtTip, and the force from the default force
    /// dampened by ForceDampeningAtTop at the pivot up to the full default force at the tip.
    /// </summary>
    public static FlipperSetting CalculateFlipperSetting(float tangency) {
        float t = Mathf.Clamp01(tangency);

        Vector2 defaultForce = GlobalDeclarations.FlipperDefaultForce;
        Vector2 forceAtTop = Vector2.Scale(defaultForce, GlobalDeclarations.ForceDampeningAtTop);

        FlipperSetting setting = new FlipperSetting();
        setting.Angle = Mathf.Lerp(GlobalDeclarations.AngleAtTop, GlobalDeclarations.AngleAtTip, t);
        setting.Percentage = t;
        setting.Power = Vector2.Lerp(forceAtTop, defaultForce, t);

        return setting;
    }

    /// <summary>
    /// Turns the speed of an impact into a force scale: BallVelocityAtMaxForce or faster gives 1,
    /// slower hits give less, never below MinBallForceScale. Example: 15 gives 0.5, 3 gives 0.35.
    /// </summary>
    public static float ConvertForceMagnitudeToScale(float forceMagnitude) {
        float scale = forceMagnitude / GlobalDeclarations.BallVelocityAtMaxForce;

        return Mathf.Clamp(scale, GlobalDeclarations.MinBallForceScale, 1f);
    }
    #endregion

    #region Score multiplier
    /// <summary>
    /// The multiplier grows with the logarithm of the enemies killed in a chain: with base 2, 1
    /// enemy gives 1x, 2 give 2x, 4 give 3x, 8 give 4x. No enemy gives 1x.
    /// </summary>
    public static int GetMultiplierFromEnemies(int numberOfEnemies) {
        int logBase = GlobalDeclarations.ScoreMultiplierLogarithmicBase;
        int multiplier = 1;
        int enemiesForNext = logBase;

        while (numberOfEnemies >= enemiesForNext) {
            multiplier++;
            enemiesForNext *= logBase;
        }

        return multiplier;
    }

    /// <summary>
    /// The inverse of GetMultiplierFromEnemies: the fewest enemies in a chain that reach the
    /// multiplier. With base 2, 3x needs 4 enemies.
    /// </summary>
    public static int GetEnemiesForMultiplier(int multiplier) {
        int enemies = 1;

        for (int i = 1; i < multiplier; i++) {
            enemies *= GlobalDeclarations.ScoreMultiplierLogarithmicBase;
        }

        return enemies;
    }
    #endregion

    #region Board positions
    /// <summary>
    /// Margin beyond the side of the board, so a point is surely off the playfield.
    /// </summary>
    private const float OutOfBoardMargin = 3f;

    /// <summary>
    /// A random point just beyond the left (side below 0) or right side of the board, at a random
    /// height of the board (BoardSettings' bounds).
    /// </summary>
    public static Vector3 GetRandomOutOfBoardPosition(int side) {
        BoardSettings board = BoardSettings.Instance;

        float x = side < 0 ? board.BoardLeftBoundary - OutOfBoardMargin : board.BoardRightBoundary + OutOfBoardMargin;
        float y = Random.Range(board.BoardBottomBoundary, board.BoardTopBoundary);

        return new Vector3(x, y, 0f);
    }
    #endregion

    #region Sprite sort orders
    /// <summary>
    /// Moves every sprite of the object and its children by increment in sort order, never below
    /// minSortOrder, and onto sortingLayer when one is named. Ramps raise the ball this way and
    /// the exit lowers it back by the same amount.
    /// </summary>
    public static void AdjustChildrenSortOrder(int increment, GameObject root, int minSortOrder, string sortingLayer) {
        SpriteRenderer[] renderers = root.GetComponentsInChildren<SpriteRenderer>(true);

        for (int i = 0; i < renderers.Length; i++) {
            renderers[i].sortingOrder = Mathf.Max(renderers[i].sortingOrder + increment, minSortOrder);

            if (!string.IsNullOrEmpty(sortingLayer)) {
                renderers[i].sortingLayerName = sortingLayer;
            }
        }
    }

    /// <summary>
    /// Gives every sprite of the object and its children the same sort order.
    /// </summary>
    public static void SetChildrenSortOrder(int sortOrder, GameObject root) {
        SpriteRenderer[] renderers = root.GetComponentsInChildren<SpriteRenderer>(true);

        for (int i = 0; i < renderers.Length; i++) {
            renderers[i].sortingOrder = sortOrder;
        }
    }
    #endregion

    #region Particles
    /// <summary>
    /// Puts every particle renderer of the object and its children on the sorting layer.
    /// </summary>
    public static void ChangeParticleRendererSortingLayer(this GameObject root, int sortingLayerId) {
        ParticleSystemRenderer[] renderers = root.GetComponentsInChildren<ParticleSystemRenderer>(true);

        for (int i = 0; i < renderers.Length; i++) {
            renderers[i].sortingLayerID = sortingLayerId;
        }
    }

    /// <summary>
    /// Gives every particle renderer of the object and its children the sort order.
    /// </summary>
    public static void ChangeParticleRendererSortOrder(GameObject root, int sortOrder) {
        ParticleSystemRenderer[] renderers = root.GetComponentsInChildren<ParticleSystemRenderer>(true);

        for (int i = 0; i < renderers.Length; i++) {
            renderers[i].sortingOrder = sortOrder;
        }
    }

    /// <summary>
    /// Tints every particle system of the object and its children. keepAlpha keeps each system's
    /// own transparency (an enemy trail fades on its own); coins and multipliers pass false to
    /// use the colour's alpha. includeInactive also reaches children switched off at the moment,
    /// such as a trail waiting to be shown.
    /// </summary>
    public static void ChangeParticleRendererColor(this GameObject root, Color color, bool keepAlpha = true, bool includeInactive = true) {
        ParticleSystem[] systems = root.GetComponentsInChildren<ParticleSystem>(includeInactive);

        for (int i = 0; i < systems.Length; i++) {
            Color newColor = color;

            if (keepAlpha) {
                newColor.a = systems[i].startColor.a;
            }

            systems[i].startColor = newColor;
        }
    }

    /// <summary>
    /// Starts or stops the emission of every particle system of the object and its children.
    /// Particles already emitted live on and fade out.
    /// </summary>
    public static void SetParticleRendererEmission(GameObject root, bool enabled) {
        ParticleSystem[] systems = root.GetComponentsInChildren<ParticleSystem>(true);

        for (int i = 0; i < systems.Length; i++) {
            ParticleSystem.EmissionModule emission = systems[i].emission;
            emission.enabled = enabled;
        }
    }
    #endregion

    #region Collections
    /// <summary>
    /// Shuffles the list in place (Fisher-Yates), every order equally likely.
    /// </summary>
    public static void Shuffle<T>(this List<T> list) {
        for (int i = list.Count - 1; i > 0; i--) {
            int j = Random.Range(0, i + 1);
            T aux = list[i];
            list[i] = list[j];
            list[j] = aux;
        }
    }
    #endregion
}
