-- The child rows of sp_GetChildSurfaceData, newest first (the summary grid of controlled fields).
SELECT * FROM {QTable}
WHERE itemId IN (SELECT recId FROM pal_SurfaceItem WHERE isActive = 1 AND isDeleted = 0)
  AND (IFNULL(@ParentSurfaceItemId, 0) = 0 OR ParentSurfaceItemId = @ParentSurfaceItemId)
ORDER BY itemId DESC
LIMIT CASE WHEN IFNULL(@RowLimit, 0) > 0 THEN @RowLimit ELSE -1 END;
