-- "Lookup Field" action: field @surfaceFieldId copies its value from the latest other item whose value of the field's
-- actionSource matches this item's (or @unsavedItemValueToMatch when the item is not saved yet); lookups match by display text.
WITH src AS (SELECT actionSource FROM pal_SurfaceField WHERE recId = @surfaceFieldId),
vals AS (
  SELECT d.surfaceItemId, CASE WHEN d.surfaceFieldLookupID > 0 THEN IFNULL(l.display, '') ELSE d.surfaceFieldValueChar END AS v
  FROM pal_SurfaceFieldData d LEFT JOIN pal_SurfaceLookup l ON l.recId = d.surfaceFieldLookupID
  WHERE d.surfaceFieldID = (SELECT actionSource FROM src)),
target AS (SELECT COALESCE(NULLIF(@unsavedItemValueToMatch, ''), (SELECT v FROM vals WHERE surfaceItemId = @surfaceItemId), '') AS v)
SELECT f.surfaceFieldValueChar
FROM pal_SurfaceFieldData f JOIN pal_SurfaceItem i ON i.recId = f.surfaceItemId AND i.isDeleted = 0
WHERE f.surfaceFieldID = @surfaceFieldId AND f.surfaceItemId <> IFNULL(@surfaceItemId, 0) AND f.surfaceFieldValueChar <> ''
  AND (SELECT v FROM target) <> ''
  AND f.surfaceItemId IN (SELECT surfaceItemId FROM vals WHERE v = (SELECT v FROM target))
ORDER BY f.surfaceItemId DESC
LIMIT 1;
