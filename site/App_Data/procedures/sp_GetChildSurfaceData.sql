-- Child rows of @SurfaceID (its query table, {QTable}) whose ParentSurfaceItemId is @ParentSurfaceItemId (0 = all), at most @RowLimit rows when > 0.
SELECT * FROM {QTable}
WHERE itemId IN (SELECT recId FROM pal_SurfaceItem WHERE isActive = 1 AND isDeleted = 0)
  AND (IFNULL(@ParentSurfaceItemId, 0) = 0 OR ParentSurfaceItemId = @ParentSurfaceItemId)
ORDER BY itemId
LIMIT CASE WHEN IFNULL(@RowLimit, 0) > 0 THEN @RowLimit ELSE -1 END;
